/*
 * Float version of the linear attribute, combining offsets by addition and factors by
 * multiplication.
 */
using UnityEngine;

[System.Serializable]
public class FloatLinearAttribute : LinearAttribute<float>
{
    public override float Sum(float a, float b)
    {
        return a + b;
    }

    public override float Multiply(float a, float b)
    {
        return a * b;
    }
}
