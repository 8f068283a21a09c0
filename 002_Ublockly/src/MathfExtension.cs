/*
 * Adds a float extension that returns the value's sign as an int.
 */
using UnityEngine;

public static class MathfExtension
{
    public static int GetNormali(this float math)
    {
        // E.g. 3.5 → 3.5/3.5 = 1 and -3.5 → 3.5/-3.5 = -1.
        return (int)(Mathf.Abs(math) / math);
    } 
}
