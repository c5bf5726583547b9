// Stand-in for NGUI's UIGrid and NGUITools.AddChild: a grid lays its active children out in
// name order, in rows of maxPerLine cells (0: one row).
using System;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 100f;
    public float cellHeight = 100f;

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform.Cast<Transform>().Where(child => child.gameObject.activeSelf).OrderBy(child => child.name, StringComparer.Ordinal))
        {
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
            index++;
        }
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at the parent's origin with no rotation or scale.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = (GameObject)UnityEngine.Object.Instantiate(prefab);
        Transform transform = child.transform;
        transform.parent = parent.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        return child;
    }
}
