/*
 * Asks the assembly station for a new bear and recipe whenever a bear enters this trigger.
 */
using UnityEngine;

public class BearSpawnTrigger : MonoBehaviour
{

    public AssemblyStation assemblyStation;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<BasicBear>() != null)
        {
            assemblyStation.SpawnOneBearAndRecipe();
        }
    }
}
