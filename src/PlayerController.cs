/*
 * Moves the player from the input axes, carries one resource at a time between sources, loose
 * items and bears, and handles dashes. Update reads input, rebuilds the velocity and spends
 * dashes, and FixedUpdate then adds the decaying dash burst to that velocity. The Pickup button
 * runs HandleInteractions, which tries sources and bears first and falls back to loose items or
 * dropping. DisableInput skips Update entirely, so dashes stop recharging and the velocity is no
 * longer rewritten.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float speedMultiplier = 1;
    public float burstDecay = 15;
    public float burstDashPower = 7f;
    /// <summary>
    /// Extra speed from the latest dash, set to burstDashPower and drained at burstDecay per
    /// second; e.g. 7 at 15 per second lasts about 0.47 seconds.
    /// </summary>
    private float burst;
    public int Dashes = 3;
    /// <summary>
    /// This is fractional, and both the dash check and the dash counter UI count only whole dashes.
    /// </summary>
    public float dashesLeft { get; set; }
    private Resource CurrentHeldResource { get; set; }

    GameObject hand;

    SpriteRenderer miasSprite;
    Rigidbody2D miaRig;
    Animator animator;

    public GameObject MiasDashGhostTemplate;
    public GameObject dustKickTemplate;


    // UI
    public ParticleSystem ConfettiSystem;

    private void Awake()
    {
        var foundUI = false;
        // The UI scene is loaded additively only when no loaded scene is named UI, so copies do
        // not stack.
        foreach (Scene scene in SceneManager.GetAllScenes())
        {
            if (scene.name == "UI")
            {
                foundUI = true;
            }
        }
        if (!foundUI)
        {
            SceneManager.LoadScene("UI", LoadSceneMode.Additive);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        dashesLeft = Dashes;
        miaRig = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        miasSprite = GetComponent<SpriteRenderer>();
    }

    public bool DisableInput { get; set; }

    public void Celebrate()
    {
        if (ConfettiSystem != null)
        {
            ConfettiSystem.gameObject.SetActive(true);
            ConfettiSystem.Play();
        }
    }

    private bool CheckForPickup(Collider2D collider)
    {
        var resourceSourceScript = collider.GetComponent<ResourceSource>();
        if (resourceSourceScript != null && CurrentHeldResource == null)
        {
            var resource = resourceSourceScript.PickupSource();
            resource.transform.SetParent(transform, true);
            resource.transform.localPosition = Vector3.zero;
            CurrentHeldResource = resource;
            return true;
        }
        return false;
    }

    private bool CheckForDropoff(Collider2D collider)
    {
        if (CurrentHeldResource != null)
        {
            var dropOffScript = collider.GetComponent<BasicBear>();
            if (dropOffScript != null && !dropOffScript.IsComplete)
            {
                if (dropOffScript.EquipResource(CurrentHeldResource))
                {
                    animator.SetTrigger("Celebrate");
                }
                // The hand empties whether or not the bear accepts the item; a rejected item stays
                // on the bear until its removal coroutine destroys it.
                CurrentHeldResource = null;
                return true;
            }
        }

        return false;

    }

    private bool CheckForGroundResource(Collider2D collider) {
        if (CurrentHeldResource == null) 
        {
            var resourceToBePicked = collider.GetComponent<Resource>();

            // Items already worn by a bear are skipped, so they cannot be taken back.
            if (resourceToBePicked != null && !resourceToBePicked.IsEquiped)
            {
                resourceToBePicked.transform.SetParent(transform, true);
                resourceToBePicked.transform.localPosition = Vector3.zero;
                CurrentHeldResource = resourceToBePicked;
                CurrentHeldResource.OnItemReclaimed();
                return true;
            }
        }
        return false;
    }

    private void HandleInteractions()
    {
        if (Input.GetButtonDown("Pickup"))
        {
            var collider = GetComponent<Collider2D>();

            // Only the first ten overlapping colliders are considered.
            var results = new Collider2D[10];
            ContactFilter2D contactFilter = new ContactFilter2D();

            int count = collider.OverlapCollider(contactFilter.NoFilter(), results);
            var success = false;
            for (var i = 0; i < count; i++)
            {
                // Each collider is tried for a pickup and then a drop-off, so a resource taken
                // from a source can be handed to a bear found later in the same press.
                success |= CheckForPickup(results[i]);
                success |= CheckForDropoff(results[i]);
            }
            
            
            // Each ground check needs an empty hand, so only the first loose item found is taken;
            // with something held, the item is dropped instead.
            if (!success)
            {
                if (CurrentHeldResource == null)
                {
                    for (var i = 0; i < count; i++)
                    {
                        CheckForGroundResource(results[i]);
                    }
                }
                else
                {
                    CurrentHeldResource.OnItemDropped(dustKickTemplate);
                    CurrentHeldResource.transform.SetParent(null, true);
                    // The item is set 0.3 units lower.
                    CurrentHeldResource.transform.position += Vector3.down * 0.3f;
                    CurrentHeldResource = null;
                }



            }
        }
    }

    private void FixedUpdate()
    {
        burst -= Time.fixedDeltaTime * burstDecay;
        if (burst < 0) burst = 0;

        Vector2 motion = miaRig.velocity;
        var magSq = motion.sqrMagnitude;
        // A velocity of zero has no direction, so a burst while standing still is lost. Otherwise
        // the length grows by the burst and the direction stays, e.g. a speed of 1 with a burst of
        // 7 becomes 8.
        if (burst > 0 && magSq > 0)
        {
            var mag = Mathf.Sqrt(magSq);
            motion /= mag;
            mag += burst;
            motion *= mag;
        }
        miaRig.velocity = motion;
    }

    // Update is called once per frame
    void Update()
    {
        if (DisableInput)
        {
            return;
        }
        HandleInteractions();

        if (dashesLeft < Dashes)
        {
            // Recharges half a dash per second, and the next check clamps the count to Dashes.
            dashesLeft += Time.deltaTime * .5f;
        }

        if (dashesLeft > Dashes)
        {
            dashesLeft = Dashes;
        }

        var vert = Input.GetAxis("Vertical");
        var horz = Input.GetAxis("Horizontal");
        Vector2 movement = Vector2.zero;
        bool input = false;
        // Each axis has a 0.1 dead zone and the vector is not normalized, so diagonal movement is
        // about 1.41 times faster.
        if (Mathf.Abs(vert) > 0.1)
        {
            movement = movement + speedMultiplier * vert * Vector2.up;
            input = true;

        }
        if (Mathf.Abs(horz) > 0.1)
        {
            movement = movement + speedMultiplier * horz * Vector2.right;
            input = true;
        }

        if (!input)
        {
            movement = Vector2.zero;
        }

        if (Input.GetButtonDown("Dash"))
        {
            // Needs one whole dash.
            if (dashesLeft >= 1)
            {
                dashesLeft -= 1;
                burst = burstDashPower;
                Instantiate(dustKickTemplate, this.transform);
                var dash = Instantiate(MiasDashGhostTemplate, this.transform.position, Quaternion.identity).GetComponent<SpriteRenderer>();

                // The ghost flips the same way the player sprite flips when moving right.
                dash.flipX = movement.x > 0.1;
            }
        }

        miaRig.velocity = movement;
        if (animator != null)
        {
            animator.SetFloat("Speed", miaRig.velocity.magnitude);
            animator.SetBool("Holding", CurrentHeldResource != null);
        }

        if (miasSprite != null)
        {
            // Values near zero keep the last facing, so standing still does not flip the sprite.
            if(movement.x > 0.01f)
            {
                miasSprite.flipX = true;
            }
            else if (movement.x < -0.01f)
            {
                miasSprite.flipX = false;
            }
        }

    }
}
