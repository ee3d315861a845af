/*
 * Marks a position that holds a spawned object and an availability flag.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public GameObject SpawnedObject { get; set; }
    public bool Available { get; set; } = true;

}
