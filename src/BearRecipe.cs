/*
 * A recipe is a set of required resources drawn from a pool, shown as UI icons, and matched
 * against what a bear wears. PickRequirements fills the list and refreshes the icons.
 * IsRequiredResource and CompareBear match items by resource name and color.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BearRecipe : MonoBehaviour
{
    public List<Resource> RequiredResources = new List<Resource>();
    public UnityEngine.UI.Image[] RequiredSpriteRenderers;

    public bool Completed { get; set; }


    public void PickRequirements(List<Resource> resourcePool, int amount)
    {
        // Shuffle is called on the caller's own list, and the picks then follow that list's order.
        resourcePool.Shuffle();

        // The list is appended to, not cleared, and distinctness goes by ResourceType while
        // matching uses name and color; the loop ends when the count equals amount or the pool
        // runs out, so a pool with fewer distinct types yields fewer items.
        for (var i = 0; i < resourcePool.Count; i++)
        {
            Resource requiredResource = resourcePool[i];

            if (requiredResource != null)
            {     
                // Make Sure that only one of each Required resource is needed in the list
                if (RequiredResources.Where(a => a.ResourceType == requiredResource.ResourceType).Count() == 0)
                {
                    RequiredResources.Add(requiredResource);
                }

                if (RequiredResources.Count == amount)
                {
                    break;
                }
            }
        }

        SyncRequirementsToUI();
    }

    public void SyncRequirementsToUI()
    {
        // Wipe them all down
        foreach (UnityEngine.UI.Image image in RequiredSpriteRenderers)
        {
            image.enabled = false;
        }

        for (int i = 0; i < RequiredResources.Count;i++)
        {
            Resource resource = RequiredResources[i];

            // Requirements beyond the number of images get no icon.
            if ( i < RequiredSpriteRenderers.Length)
            {
                UnityEngine.UI.Image image = RequiredSpriteRenderers[i];

                image.sprite = resource.Sprite;
                image.enabled = true;
                image.color = ResourceColorUtils.GetColor(resource.colorType);

                // The bounding box starts as a zero rect, so it always includes the sprite origin.
                // Each icon is scaled by one over its larger side, e.g. 0.5 for a sprite 2 units
                // wide and 1 high, and shifted against its vertex centroid; the shift adds to the
                // current position, so every call moves the icon again.
                Vector2 centerVector = Vector2.zero;
                Rect spriteRectMapped = new Rect();


                foreach (Vector2 vertex in resource.Sprite.vertices)
                {
                    spriteRectMapped.min = Vector2.Min(vertex, spriteRectMapped.min);
                    spriteRectMapped.max = Vector2.Max(vertex, spriteRectMapped.max);
                    centerVector += vertex;
                }

                float bigSide = Mathf.Max(spriteRectMapped.height, spriteRectMapped.width);
                centerVector /= resource.Sprite.vertices.Length; 
                image.rectTransform.position -= (Vector3)centerVector * .5f / bigSide;
                image.rectTransform.localScale = Vector2.one / bigSide;
            }
        }
    }

    public bool IsRequiredResource(Resource resource)
    {
        foreach (Resource required in RequiredResources)
        {
            if (required.ResourceName == resource.ResourceName && required.colorType == resource.colorType)
            {
                return true;
            }
        }

        return false;
    }

    public bool CompareBear(BasicBear bear)
    {
        if (bear != null)
        {
            // A bear passes only if every worn item is required and every required item is worn;
            // an empty recipe with nothing worn passes, and a null bear fails.
            bool bearIsComplete = true;
            // Ensure that the bear doesnt have too many or wrong items
            foreach (Resource resource in bear.CurrentResourcesWorn)
            {
                if (!IsRequiredResource(resource))
                {
                    bearIsComplete = false;
                }
            }
            // Ensure that the bear has all required resources
            foreach (Resource required in RequiredResources)
            {
                var hasResource = false;
                foreach (Resource resource in bear.CurrentResourcesWorn)
                {
                    if (required.ResourceName == resource.ResourceName && required.colorType == resource.colorType)
                    {
                        hasResource = true;
                    }
                }
                if (!hasResource)
                {
                    bearIsComplete = false;
                }
            }

            return bearIsComplete;
        }
        return false;
    }

}
