/*
 * A bear on the belt that takes a random variant and color, wears the resources the player drops
 * on it, and reports the outcome through its complete and fail events. EquipResource parents each
 * item to the bear and checks it against the recipe. A full match completes the bear. An item
 * outside the recipe raises a fail and is stripped by a coroutine a few seconds later, after which
 * the recipe is checked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicBear : MonoBehaviour
{
    public GameObject PoofTemplate;
    public FeedbackObject GoodFeedback;
    public FeedbackObject BadFeedback;
    public SpriteRenderer bearRenderer;
    public SpriteRenderer shadowRenderer;
    public BearRecipe bearRecipeToFinish;
    public int BearIndex = 0;
    public int BearColor;
    /// <summary>
    /// This value is shared by all bears, so each new bear's color differs from the color of the
    /// bear spawned just before it.
    /// </summary>
    public static int LastBearColor = -1;
    public Sprite[] BearSpriteMatrix;
    public List<Resource> CurrentResourcesWorn = new List<Resource>();
    
    public delegate void OnRecipeComplete(BasicBear completedBear);
    public event OnRecipeComplete onRecipeComplete;
    public delegate void OnRecipeFail(BasicBear failedBear);
    public event OnRecipeFail onRecipeFail;

    public bool IsComplete { get; set; }

    void Awake()
    {
        BearIndex = Random.Range(0, 3);
        do
        {
            BearColor = Random.Range(0, 6);
        } while (BearColor == LastBearColor);
        
        LastBearColor = BearColor;
    }

    void Start()
    {
        // The sprite array holds three variants per color; e.g. color 4 with variant 2 gives index
        // 14, so six colors need 18 sprites.
        var index = BearColor * 3 + BearIndex;
        bearRenderer.sprite = BearSpriteMatrix[index];
    }
    public IEnumerator RemoveWrongItem(Resource item)
    {
        // Wait a sec then flash
        yield return new WaitForSeconds(0.25f);
        var startColor = bearRenderer.color;
        bearRenderer.color = new Color(1f,1f,1f,0f);
        yield return new WaitForSeconds(0.05f);
        bearRenderer.color = new Color(1f,1f,1f,1f);
        yield return new WaitForSeconds(0.05f);
        bearRenderer.color = new Color(1f,1f,1f,0f);
        yield return new WaitForSeconds(0.05f);
        bearRenderer.color = startColor;
        
        // With the flash, the wrong item stays on the bear for about 4.4 seconds before it is
        // removed and destroyed.
        yield return new WaitForSeconds(4f); 
        CurrentResourcesWorn.Remove(item);
        if (PoofTemplate)
        {
            Instantiate(PoofTemplate, item.transform.position, Quaternion.identity);
        }
        Destroy(item.gameObject);

        // Removing the wrong item can leave exactly the recipe, so the bear can complete here
        // without another drop.
        if (bearRecipeToFinish.CompareBear(this))
        {
            OnBearComplete();
        }
    }

    public void OnBearComplete()
    {
        transform.position = Vector2.zero;
        // The position is reset before listeners run, so the good feedback appears wherever a
        // listener moves the bear.
        onRecipeComplete?.Invoke(this);
        Instantiate(GoodFeedback, transform.position, Quaternion.identity);
        IsComplete = true;

        if (bearRecipeToFinish != null)
        {
            bearRecipeToFinish.gameObject.SetActive(false);
        }
    }

    public bool EquipResource(Resource resource)
    {
        if (IsComplete)
        {
            return false;
        }

        // A null resource counts as a failure, which is how a bear leaving the belt unfinished is
        // reported.
        if (resource == null)
        {
            // drop giant bear stuff off
            Instantiate(BadFeedback, transform.position, Quaternion.identity);
            onRecipeFail?.Invoke(this);
            return false;
        }

        // Accept the drop off
        CurrentResourcesWorn.Add(resource);

        resource.transform.SetParent(transform, true);
        resource.transform.localPosition = Vector3.zero;
        resource.ApplyVariant(BearIndex);
        resource.IsEquiped = true;

        // Duplicates of a required item still pass this check, so a bear can complete while
        // wearing extras.
        if (bearRecipeToFinish.CompareBear(this))
        {
            OnBearComplete();
            return true;
        }
        
        // if its not a recipe item, make it look bad
        if (!bearRecipeToFinish.IsRequiredResource(resource))
        {
            onRecipeFail?.Invoke(this);
            Instantiate(BadFeedback, resource.transform.position, Quaternion.identity);
            StartCoroutine(RemoveWrongItem(resource));
            return false;
        }
        Instantiate(GoodFeedback, resource.transform.position, Quaternion.identity);
        
        return true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetShadowVisibility(bool state)
    {
        if (shadowRenderer != null)
        {
            shadowRenderer.enabled = state;
        }
    }
}
