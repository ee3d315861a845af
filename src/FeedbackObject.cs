using UnityEngine;

public class FeedbackObject : MonoBehaviour
{
    Rigidbody2D rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        // Random speed up to 3. The y component is forced non-negative, so it never starts moving
        // downward.
        var direction = Random.insideUnitCircle * 3;
        direction.y = Mathf.Abs(direction.y);
        rigidbody.velocity = direction;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
