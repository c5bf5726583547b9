/*
 * An empty component with no data or behaviour of its own.
 */
using UnityEngine;

public class InputRaycastTarget : MonoBehaviour 
{}
