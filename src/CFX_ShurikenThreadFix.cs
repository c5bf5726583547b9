/*
 * On enable, turns emission off on every particle system in this object and its children. It waits
 * one frame, then turns emission back on and plays each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }

    void OnEnable()
    {
        // Collected again on every enable, so systems added since the last enable are included.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in systems)
            ps.enableEmission = false;
        StartCoroutine("WaitFrame");
    }
}
