/*
 * Builds a pool of distinct resource templates from the ResourceSource stands in the scene during
 * Awake, then uses it to create recipes for bears. SpawnOneRecipe refills the pool if it is empty,
 * instantiates the recipe prefab at the bear's child SpawnPoint, has the recipe pick its
 * requirements from the pool, parents it to the bear and records it on the spawn point.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeBoard : MonoBehaviour
{
    public int ItemsNeeded { get; set; } = 1;

    public BearRecipe bearRecipe;
    public List<Resource> ResourcePool = new List<Resource>(); // Pool of available resources for recipe generation
    private void Awake()
    {
        PopulatePool();
    }

    private void PopulatePool()
    {
        ResourceSource[] existingSources = FindObjectsOfType<ResourceSource>();
        foreach (var source in existingSources)
        {
            Resource res = source.Template;
            // Several stands can share one template, so this check keeps each template in the pool
            // once.
            if (!ResourcePool.Contains(res))
            {
                ResourcePool.Add(res);
            }
        }
    }

    public BearRecipe SpawnOneRecipe(BasicBear parentBear)
    {
        if (ResourcePool.Count == 0)
        {
            PopulatePool();
        }

        // Still empty after a refill means the scene has no stands, so no recipe can be built.
        if (ResourcePool.Count == 0)
        {
            return null;
        }

        if (parentBear != null)
        {
            int itemsNeededForRecipe = this.ItemsNeeded;
            // Only a value of 3 is randomized: Random.Range with ints excludes the maximum, so
            // Range(1, 4) yields 1, 2 or 3, while any other value is used unchanged.
            if (itemsNeededForRecipe == 3)
            {
                itemsNeededForRecipe = Random.Range(1, itemsNeededForRecipe + 1);
            }

            SpawnPoint spawnPoint = parentBear.GetComponentInChildren<SpawnPoint>();
            GameObject recipeObject = Instantiate(bearRecipe, spawnPoint.transform.position, Quaternion.identity).gameObject;
            BearRecipe order = recipeObject.GetComponent<BearRecipe>();
            order.PickRequirements(ResourcePool, itemsNeededForRecipe);
            if (order != null)
            {
                order.transform.SetParent(parentBear.transform);
                spawnPoint.SpawnedObject = recipeObject;
            }
            return order;
        }

        return null;
    }

}
