/*
 * A bear entering this trigger is passed to EquipResource with no item, which counts as a failure
 * unless the bear is already complete, and is then removed from the belt and destroyed.
 */
using UnityEngine;

public class BearUnspawnTrigger : MonoBehaviour
{
    public AssemblyStation assemblyStation;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        var basicBear = collision.GetComponent<BasicBear>();
        if (basicBear != null)
        {
            basicBear.EquipResource(null);
            assemblyStation.UnspawnOneBear(basicBear);
        }
    }
}
