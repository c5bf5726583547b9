/*
 * Spins the object every frame by speed degrees per second on each axis, 40 around Y by default.
 */
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0, 40);
	
	void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
	}
}
