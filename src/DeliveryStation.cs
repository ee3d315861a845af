/*
 * Parks completed bears at the first free child spawn point and hides any object left there;
 * points after the third shrink the bear to half scale.
 */
using UnityEngine;

public class DeliveryStation : MonoBehaviour
{
    SpawnPoint[] spawnPoints = new SpawnPoint[0];

    // Start is called before the first frame update
    public virtual void Start()
    {
        spawnPoints = GetComponentsInChildren<SpawnPoint>();
    }

    public void PlaceCompletedBear(BasicBear completedBear)
    {
        // When every point is taken, all points are freed and placement restarts at the first,
        // whose previous bear is hidden; with no points, nothing is placed.
        if (!PlaceBear(completedBear))
        {
            foreach (var spawnPoint in spawnPoints)
            {
                spawnPoint.Available = true;
            }

            PlaceBear(completedBear);
        }
    }

    private bool PlaceBear(BasicBear completedBear)
    {
        for (var i = 0; i < spawnPoints.Length; i++)
        {
            var sp = spawnPoints[i];
            if (sp.Available)
            {
                if (sp.SpawnedObject != null)
                {
                    sp.SpawnedObject.SetActive(false);
                }

                if (i > 2)
                {
                    // make the bear smaller because its out in space
                    var transform = completedBear.transform;
                    var scale = transform.localScale;
                    scale.x = 0.5f;
                    scale.y = 0.5f;
                    transform.localScale = scale;
                }

                completedBear.transform.position = sp.transform.position;
                sp.SpawnedObject = completedBear.gameObject;
                sp.Available = false;
                return true;
            }
        }
        return false;
    }

}
