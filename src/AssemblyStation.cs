/*
 * Runs the conveyor belt: bears spawn at the first child spawn point, each gets a recipe from the
 * recipe board, and all bears still on the belt move left at one shared speed that also drives the
 * belt's texture scroll. Bears report back through their complete and fail events. A completion
 * moves the bear from the incomplete list to the complete list and hands it to the delivery
 * station. It also raises ItemsNeeded, and every third completion changes the belt speed and adds
 * timer time. A failure speeds up the belt and takes timer time away. When the fluff machine
 * explodes, the belt stops and every completed bear is relaunched from the machine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssemblyStation : MonoBehaviour
{
    public BasicBear bearTemplate;
    public RecipeBoard recipeBoard;
    public FluffMachine fluffMachine;
    public DeliveryStation deliveryStation;
    /// <summary>
    /// Only the first entry is used, both as the spawn position and as the point moved when the
    /// belt speed changes; if it is empty, no bears spawn.
    /// </summary>
    SpawnPoint[] spawnPoints = new SpawnPoint[0];
    public float bearSpeed = 0.4f;
    public float explosionTimerSubtract = 5;
    public float explosionTimerAdd = 10;

    public float spawnPointAdjustment = 0.1f;
    /// <summary>
    /// Only bears in this list get their velocity rewritten by SetBearAndBeltSpeed, so completed
    /// bears stay where the delivery station puts them.
    /// </summary>
    ArrayList incompleteBears = new ArrayList();
    ArrayList completeBears = new ArrayList();


    CountDownTimer explosionTimer;

    // Start is called before the first frame update
    void Start()
    {
        spawnPoints = GetComponentsInChildren<SpawnPoint>();
        // Search for explosion timer in fluff
        explosionTimer = fluffMachine.GetComponentInChildren<CountDownTimer>();

        SpawnOneBearAndRecipe();

        fluffMachine.onExplode += FluffMachine_onExplode;
    }


    public void SpawnOneBearAndRecipe()
    {
        if (spawnPoints.Length > 0)
        {
            GameObject newBear = Instantiate(bearTemplate, spawnPoints[0].transform.position, Quaternion.identity).gameObject;
            var basicBearScript = newBear.GetComponent<BasicBear>();
            // Listen for when a bear is complete
            basicBearScript.onRecipeComplete += BasicBear_onRecipeComplete;
            basicBearScript.onRecipeFail += BasicBear_onRecipeFail;
            if (basicBearScript != null)
            {
                incompleteBears.Add(basicBearScript);
                // Set recipe for the bear
                var recipe = recipeBoard.SpawnOneRecipe(basicBearScript);
                basicBearScript.bearRecipeToFinish = recipe;
            }
            SetBearAndBeltSpeed();
        }
    }

    public void UnspawnOneBear(BasicBear basicBear)
    {
        if (basicBear != null)
        {
            incompleteBears.Remove(basicBear);
            Destroy(basicBear.gameObject);
        }
    }

    void BasicBear_onRecipeComplete(BasicBear completedBear)
    {
        completedBear.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        incompleteBears.Remove(completedBear);
        completeBears.Add(completedBear);
        // increase demand
        if (completeBears.Count + incompleteBears.Count >= 3)
        {
            // The total counts only tracked bears, since unspawned bears leave the incomplete
            // list; e.g. 2 complete plus 1 incomplete makes 3, which sets ItemsNeeded to 2, and a
            // total of 6 sets it to 3.
            recipeBoard.ItemsNeeded = 2;
        }
        if (completeBears.Count + incompleteBears.Count >= 6)
        {
            recipeBoard.ItemsNeeded = 3;
        }

        // If all bear are complete add a new one
        if (incompleteBears.Count == 0)
        {
            SpawnOneBearAndRecipe();
        }
        // Finished bear goes to the next spawn point
        deliveryStation.PlaceCompletedBear(completedBear);

        // The 3rd, 6th, 9th and later multiples of three completions each pick a random speed
        // change and add explosionTimerAdd seconds.
        if (completeBears.Count % 3 == 0)
        {
            // Speed  up or slow down belts
            if (Random.Range(0, 2) == 0)
            {
                SlowDownBelt();
            }
            else
            {
                SpeedUpBelt();
            }

            if (explosionTimer != null)
            {
                explosionTimer.TimerDuration += explosionTimerAdd;
            }
        }
    }

    void BasicBear_onRecipeFail(BasicBear failedBear)
    {
        SpeedUpBelt();
        // Time is taken only when at least explosionTimerSubtract seconds remain; e.g. 3 seconds
        // left with a subtract of 5 leaves the timer as it is.
        if (explosionTimer != null && explosionTimer.TimerDuration >= explosionTimerSubtract)
        {
            explosionTimer.TimerDuration -= explosionTimerSubtract;
        }


    }

    void FluffMachine_onExplode()
    {
        bearSpeed = 0f;
        SetBearAndBeltSpeed();

        // turn of clock
        fluffMachine.ExplosionTimer.textToUpdate.enabled = false;

        FindObjectOfType<UserInterfaceFunctions>().ShowCredits();
        FindObjectOfType<PlayerController>().DisableInput = true;

        // Astronaut bears
        foreach (BasicBear spaceBear in completeBears)
        {
            var spaceBearTransform = spaceBear.transform;

            // The delivery station may have shrunk and deactivated these bears, so the scale is
            // restored to 1 and the object is reactivated below.
            var spaceScale = spaceBearTransform.localScale;
            spaceScale.x = 1f;
            spaceScale.y = 1f;
            spaceBearTransform.localScale = spaceScale;

            spaceBear.GetComponentInChildren<CapsuleCollider2D>().enabled = true;

            spaceBearTransform.position = fluffMachine.transform.position;
            var rigidbody = spaceBear.GetComponent<Rigidbody2D>();
            // Velocity lies along the (1,1) diagonal with a random factor from -0.5 to 1, so most
            // bears drift up-right, some drift down-left, and low gravity pulls on them slowly.
            var distance = Random.Range(-0.5f, 1f);
            rigidbody.velocity = distance * Vector2.one;
            rigidbody.gravityScale = 0.1f;
            spaceBear.gameObject.SetActive(true);
        }
    }

    void SpeedUpBelt()
    {
        // Speed grows by 10% only while it is below 0.7; from 0.4 this gives 0.44, 0.484 and so
        // on, and the sixth step reaches about 0.709, after which speed-ups stop.
        if (bearSpeed < 0.7f)
        {
            bearSpeed *= 1.1f;
            SetBearAndBeltSpeed();

            // adjust spawner closer
            if (spawnPoints.Length > 0)
            {
                var adjustedPos = spawnPoints[0].transform.position;
                adjustedPos.x -= spawnPointAdjustment;
                spawnPoints[0].transform.position = adjustedPos;
            }
        }
    }
    void SlowDownBelt()
    {
        // Speed shrinks by 10% only while it is above 0.4; e.g. 0.44 becomes 0.396, after which
        // slow-downs are ignored.
        if (bearSpeed > 0.4f)
        {
            bearSpeed *= 0.9f;
            SetBearAndBeltSpeed();

            if (spawnPoints.Length > 0)
            {
                var adjustedPos = spawnPoints[0].transform.position;
                adjustedPos.x += spawnPointAdjustment;
                spawnPoints[0].transform.position = adjustedPos;
            }
        }
    }

    void SetBearAndBeltSpeed()
    {
        GetComponentInChildren<UvScroll>().ScrollSpeed = bearSpeed;
        foreach (BasicBear basicBear in incompleteBears)
        {
            var rigidbody = basicBear.GetComponent<Rigidbody2D>();
            rigidbody.velocity = bearSpeed * Vector2.left;
        }
    }

}
