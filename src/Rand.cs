/*
 * Rand() returns a random element of an array; an empty array throws, because index 0 is read.
 */
using UnityEngine;

public static class Rand_extension
{
    public static T Rand<T>(this T[] list)
    {
        return list[Random.Range(0, list.Length)];
    }
}
