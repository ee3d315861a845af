/*
 * An item that can be carried and dropped: Awake caches its SpriteRenderer and sprite, and every
 * frame the renderer is tinted with the color for colorType. Dropping starts a five-second timer
 * that spawns the poof effect and destroys the object, and reclaiming it stops that timer.
 * ApplyVariant swaps in a sprite from SpriteVariants, and GetResourceSprite reports whatever
 * sprite the renderer currently shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Resource : MonoBehaviour
{
    public ResourceTypes ResourceType;
    public string ResourceName = "";
    public bool IsEquiped { get; set; } = false;
    public Sprite Sprite;  // Sprite of the resource
    public GameObject PoofTemplate;
    public Color color = Color.white;
    public ResourceColor colorType;
    public Sprite[] SpriteVariants;
    private SpriteRenderer spriteRenderer;


    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            Sprite = spriteRenderer.sprite;
        }
    }

    private IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(5);
        if (PoofTemplate != null)
        {
            Instantiate(PoofTemplate, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }


    public void OnItemDropped(GameObject poofTemplate)
    {
        PoofTemplate = poofTemplate;
        StartCoroutine(DestroyAfterTime());
    }

    public void OnItemReclaimed()
    {
        // This halts every coroutine on this component, which here means the pending destroy
        // timer.
        StopAllCoroutines();
    }

    public void ApplyVariant(int index)
    {
        // Indices at or beyond SpriteVariants.Length are ignored and the current sprite stays.
        if (index < SpriteVariants.Length)
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();

            if (renderer != null)
            {
                renderer.sprite = SpriteVariants[index];
            }
        }
    }

    public Sprite GetResourceSprite()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        if (renderer != null)
        {
            // Re-reading the renderer keeps Sprite current after ApplyVariant has swapped it.
            Sprite = renderer.sprite;
        }
        return Sprite;
    }
    // Update is called once per frame
    void Update()
    {
        if (spriteRenderer != null)
        {
            // Because the tint is reapplied each frame, a change to colorType shows on the next
            // frame and any other color set on this renderer is overwritten.
            this.spriteRenderer.color = ResourceColorUtils.GetColor(this.colorType);
        }
    }

}
