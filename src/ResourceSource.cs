/*
 * A stand that previews its Template resource and hands out copies of it. Start copies the
 * template's sprite and tint onto the preview and centers it, PickupSource instantiates the
 * template at the stand and hides the preview for a second, and the player's trigger enter and
 * exit swap the plain stand sprite for the highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceSource : MonoBehaviour
{
    public Resource Template;
    public SpriteRenderer previewRenderer;
    public SpriteRenderer standRenderer;
    public SpriteRenderer highlightRenderer;

    // Start is called before the first frame update
    void Start()
    {
        previewRenderer.sprite = Template.GetResourceSprite();

        previewRenderer.color = Template.colorType.GetColor();

        Vector2 center = Vector2.zero;
        Bounds bounds = new Bounds();
        foreach (Vector2 vert in previewRenderer.sprite.vertices)
        {
            bounds.min = Vector2.Min(vert, bounds.min);
            bounds.max = Vector2.Max(vert, bounds.max);
            center += vert;
        }
        // For vertices (0,0), (2,0), (0,2) and (2,2) the average is (1,1), so the preview moves by
        // (-1,-1) and its sprite sits centered on the stand.
        center /= previewRenderer.sprite.vertices.Length;
        previewRenderer.transform.localPosition -= (Vector3)center;

    }

    public IEnumerator OnGrabbed()
    {
        if (highlightRenderer != null)
        {
            // Grabbing clears the highlight even while the player is still inside the trigger; it
            // returns only on the next enter.
            highlightRenderer.gameObject.SetActive(false);
            standRenderer.enabled = true;
        }
        // The tint is captured before hiding the preview so the same color can be restored after
        // the pause.
        Color startColor = Template.colorType.GetColor();
        // Fully transparent for one second to show the stand was emptied, then the template's tint
        // returns.
        previewRenderer.color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(1);
        previewRenderer.color = startColor;
    }

    public Resource PickupSource()
    {
        Resource resource = Instantiate(Template, transform.position, Quaternion.identity);
        // The coroutine runs on the stand, not on the new resource, so the copy is returned at
        // once.
        StartCoroutine(OnGrabbed());
        return resource;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.GetComponent<PlayerController>())
        {
            return;
        }
        // Stands without a highlight renderer keep their stand sprite while the player is near.
        if (highlightRenderer != null)
        {
            standRenderer.enabled = false;
            highlightRenderer.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.GetComponent<PlayerController>())
        {
            return;
        }
        if (highlightRenderer != null)
        {
            highlightRenderer.gameObject.SetActive(false);
            standRenderer.enabled = true;
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

}
