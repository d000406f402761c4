/*
 * Returns true or false with equal chance, because integer Random.Range(0, 2) gives 0 or 1.
 */
using UnityEngine;

public static class RandomUtils
{
    static public bool TrueOrFalse()
    {
        return Random.Range(0, 2) == 0;
    }
}
