/*
 * Vector3 version of the linear attribute: offsets add, and factors scale component by component.
 */
using UnityEngine;

[System.Serializable]
public class Vector3LinearAttribute : LinearAttribute<Vector3>
{
    public override Vector3 Sum(Vector3 a, Vector3 b)
    {
        return a + b;
    }

    public override Vector3 Multiply (Vector3 a, Vector3 b)
    {
        return Vector3.Scale(a, b);
    }
}
