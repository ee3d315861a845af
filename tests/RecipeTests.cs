/*
 * Checks how a recipe card matches single items and a bear's worn set, and how it picks its
 * requirements from a pool. Helpers attach components to bare GameObjects and set fields directly,
 * so each test builds its own items, cards and bears without a scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecipeTests
{
    /// <summary>
    /// The type defaults to Hat, so items made without one all share a type.
    /// </summary>
    static Resource Item(string name, ResourceColor color, ResourceTypes type = ResourceTypes.Hat)
    {
        var item = new GameObject(name).AddComponent<Resource>();
        item.ResourceName = name;
        item.colorType = color;
        item.ResourceType = type;
        return item;
    }

    static BearRecipe Recipe(params Resource[] required)
    {
        var recipe = new GameObject("card").AddComponent<BearRecipe>();
        recipe.RequiredSpriteRenderers = new UnityEngine.UI.Image[0];
        recipe.RequiredResources.AddRange(required);
        return recipe;
    }

    static BasicBear Wearing(params Resource[] worn)
    {
        var bear = new GameObject("bear").AddComponent<BasicBear>();
        bear.CurrentResourcesWorn.AddRange(worn);
        return bear;
    }

    [Fact]
    public void ItemsMatchByNameAndColourAndABearMatchesOnlyItsWholeOrder()
    {
        var redHat = Item("hat", ResourceColor.Red);
        var bow = Item("bow", ResourceColor.Red, ResourceTypes.Accessories);
        var recipe = Recipe(redHat, bow);

        Assert.True(recipe.IsRequiredResource(Item("hat", ResourceColor.Red)));
        Assert.False(recipe.IsRequiredResource(Item("hat", ResourceColor.Blue)));
        Assert.False(recipe.IsRequiredResource(Item("shoes", ResourceColor.Red)));

        // These are fresh objects worn in reverse order, so matching goes by name and colour, not
        // by reference or order.
        Assert.True(recipe.CompareBear(Wearing(Item("bow", ResourceColor.Red), Item("hat", ResourceColor.Red))));
        Assert.False(recipe.CompareBear(Wearing(Item("hat", ResourceColor.Red))));
        // The whole order is worn plus an extra item, and the extra item alone makes the match
        // fail.
        Assert.False(recipe.CompareBear(Wearing(redHat, bow, Item("shoes", ResourceColor.Red))));
        Assert.False(recipe.CompareBear(Wearing(redHat, Item("bow", ResourceColor.Blue))));
        Assert.False(recipe.CompareBear(null));
        // Here a card listing the same hat twice accepts a bear wearing it once.
        Assert.True(Recipe(redHat, redHat).CompareBear(Wearing(redHat)));
    }

    [Fact]
    public void PickRequirementsTakesOneShuffledItemPerTypeUpToTheAmount()
    {
        // The pool holds two hats, a null and one item each of three other types, so four types in
        // all.
        var pool = new List<Resource>
        {
            Item("hat", ResourceColor.Red), Item("hat", ResourceColor.Blue), null,
            Item("bow", ResourceColor.Red, ResourceTypes.Accessories),
            Item("shirt", ResourceColor.Red, ResourceTypes.Shirt),
            Item("shoes", ResourceColor.Red, ResourceTypes.Shoes),
        };

        var three = Recipe();
        three.PickRequirements(pool, 3);
        Assert.Equal(3, three.RequiredResources.Count);
        Assert.Equal(3, three.RequiredResources.Select(r => r.ResourceType).Distinct().Count());

        var all = Recipe();
        all.PickRequirements(pool, 6);
        // Asking for six yields four, one per type, with the null skipped.
        Assert.Equal(4, all.RequiredResources.Count);

        var firstPicks = new HashSet<Resource>();
        for (var i = 0; i < 40; i++)
        {
            var one = Recipe();
            one.PickRequirements(pool, 1);
            firstPicks.Add(one.RequiredResources.Single());
        }
        // Across 40 runs, seeing more than two distinct single picks shows the choice is shuffled
        // rather than fixed.
        Assert.True(firstPicks.Count > 2);
    }
}
