/*
 * Each frame shifts the renderer's main texture horizontally by an accumulating offset, scrolling
 * slower on objects with a larger X scale.
 */
using UnityEngine;

public class UvScroll : MonoBehaviour
{
    public Renderer ScrollTarget;
    public float ScrollSpeed { get; set; } = 0.3f;

    private float currentOffset;
    private float normalizedSpeed = 1;

    private void Start()
    {
    }

    private void Update()
    {
        // For example, a ScrollSpeed of 0.3 at X scale 2 gives 0.15 offset units per second.
        normalizedSpeed = ScrollSpeed / transform.localScale.x;

        currentOffset += Time.deltaTime * normalizedSpeed;
        ScrollTarget.material.SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
    }
}
