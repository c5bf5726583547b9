/*
 * Orbits the object around rotationCenter's vertical axis at speed degrees per second. The static
 * rotating flag pauses or resumes every instance at once.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public Transform rotationCenter;
    public float speed = 30;
    public static bool rotating = true;
	
	void Update()
    {
        if (rotating)
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
