using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for the game's lists.
/// </summary>
public static class ListExtensions
{
    /// <summary>
    /// Shuffles the list in place with UnityEngine.Random; every order is equally likely.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (var i = list.Count - 1; i > 0; i--)
        {
            var j = Random.Range(0, i + 1);
            var swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }
}
