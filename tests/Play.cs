using System;
using System.Linq;
using UnityEngine;

/// <summary>Drives a game through the host's commands and finds what the scenes hold.</summary>
static class Play
{
    public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
    public static T[] FindAll<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
    public static GameObject Named(string name) => FindAll<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
    public static Transform Mia => Find<PlayerController>().transform;

    public static void Wait(this Game game, double seconds) => game.Run(FormattableString.Invariant($"wait {seconds}"));

    /// <summary>Walks Mia across, then up or down, with held axes.</summary>
    public static void WalkTo(this Game game, float x, float y)
    {
        var speed = Find<PlayerController>().speedMultiplier;
        foreach (var (axis, distance) in new[] { ("Horizontal", x - Mia.position.x), ("Vertical", y - Mia.position.y) })
        {
            game.Run($"hold {axis} {Math.Sign(distance)}");
            game.Wait(Math.Abs(distance) / speed);
            game.Run($"hold {axis} 0");
        }
    }

    /// <summary>Takes the item from its stand.</summary>
    public static void Fetch(this Game game, Resource item)
    {
        var stand = FindAll<ResourceSource>().First(s => s.Template.ResourceName == item.ResourceName && s.Template.colorType == item.colorType);
        game.WalkTo(stand.transform.position.x, -1.5f);
        game.Run("press Pickup");
    }

    /// <summary>Walks Mia up to the belt, then to where the moving bear will be.</summary>
    public static void Approach(this Game game, BasicBear bear)
    {
        game.WalkTo(Mia.position.x, 1.2f);
        var speed = Find<PlayerController>().speedMultiplier;
        var beltSpeed = -bear.GetComponent<Rigidbody2D>().velocity.x;
        var gap = bear.transform.position.x - Mia.position.x;
        var time = Math.Abs(gap) / (gap > 0 ? speed + beltSpeed : speed - beltSpeed);
        game.WalkTo(bear.transform.position.x - beltSpeed * time, 1.2f);
    }

    /// <summary>Equips copies of the bear's whole order, as handed over.</summary>
    public static void Complete(BasicBear bear)
    {
        foreach (var item in bear.bearRecipeToFinish.RequiredResources.ToArray())
        {
            bear.EquipResource(UnityEngine.Object.Instantiate(item, bear.transform.position, Quaternion.identity));
        }
    }
}
