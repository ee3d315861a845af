using UnityEngine;

public class KillAfter : MonoBehaviour
{
    public float Seconds = 5f;
    public SpriteRenderer fadeRenderer;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, Seconds);
    }

    // Update is called once per frame
    void Update()
    {
        if(fadeRenderer != null)
        {
            var color = fadeRenderer.color;
            // Alpha drops by 1/Seconds per second, so a fully opaque sprite reaches 0 as it is
            // destroyed. With 5 s, that is 0.2 per second.
            color.a -= Time.deltaTime*(1/Seconds);
            fadeRenderer.color = color;
        }
    }
}
