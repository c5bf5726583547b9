/*
 * Interpolates between two values with a chosen easing curve, for floats or per component for
 * Vector3. Each enum value maps to a getter through a lazily built table. t is not clamped.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Tweening
{
    public enum Function
    {
        Linear,
        EaseIn,
        EaseInOut,
        EaseOut
    }

    public delegate float FunctionValueGetter(float a, float b, float t);

    private static Dictionary<Function, FunctionValueGetter> functionValueGetters;
    /// <summary>
    /// Built on first access and then reused for every call.
    /// </summary>
    private static Dictionary<Function, FunctionValueGetter> FunctionValueGetters
    {
        get
        {
            if (functionValueGetters == null)
            {
                functionValueGetters = new Dictionary<Function, FunctionValueGetter>();
                functionValueGetters[Function.Linear] = GetLinearValue;
                functionValueGetters[Function.EaseIn] = GetEaseInValue;
                functionValueGetters[Function.EaseInOut] = GetEaseInOutValue;
                functionValueGetters[Function.EaseOut] = GetEaseOutValue;
            }
            return functionValueGetters;
        }
    }

    public static float GetValue(Function function, float a, float b, float t)
    {
        // The Dictionary indexer throws KeyNotFoundException for an enum value with no entry.
        return (FunctionValueGetters[function]).Invoke(a, b, t);
    }

    public static float GetLinearValue(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    public static float GetEaseInValue(float a, float b, float t)
    {
        // The curve is quadratic, so t=0.5 gives a quarter of the way from a to b.
        return a + (b - a) * t * t;
    }

    public static float GetEaseInOutValue(float a, float b, float t)
    {
        // t is scaled to 0..2 so each half of the curve is a quadratic; t=0.5 meets both halves at
        // the midpoint.
        t *= 2f;
        if (t < 1f)
        {
            return a + (b - a) * t * t * 0.5f;
        }
        else
        {
            t--;
            // For example, t=0.75 becomes 1.5 and then 0.5, giving 0.5*(-1.5)-1 = -1.75, so the
            // result is a+0.875*(b-a).
            return a + (a - b) * (t * (t - 2f) - 1f) * 0.5f;
        }
    }

    public static float GetEaseOutValue(float a, float b, float t)
    {
        // This equals a+(b-a)*t*(2-t), so t=0.5 gives a+0.75*(b-a).
        return a + (a - b) * t * (t - 2f);
    }

    public static Vector3 GetValue(Function function, Vector3 a, Vector3 b, float t)
    {
        return new Vector3
        (
            GetValue(function, a.x, b.x, t),
            GetValue(function, a.y, b.y, t),
            GetValue(function, a.z, b.z, t)
        );
    }
}
