/*
 * Keeps this object's position at a fixed offset in a parent transform's local space, then fires
 * each target delegate every frame. Awake records the offset, and LateUpdate re-applies it before
 * sending to the targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformHierarchyFacade : MonoBehaviour
{
    [SerializeField]
    private Transform parentTransformFacade;

    // a list of targets to transform
    [SerializeField]
    private List<ComponentDelegate> targets;

    /// <summary>
    /// Stored in the parent's local space, so the parent's rotation and scale also move this
    /// object; its own rotation is not tracked.
    /// </summary>
    private Vector3 relativePosition;

    public Transform ParentTransformFacade { get { return parentTransformFacade; } }

    public void Awake()
    {
        SetupRelativeTransformData();
    }
    private void SetupRelativeTransformData()
    {
        if (ParentTransformFacade == null)
        {
            return;
        }
        relativePosition = ParentTransformFacade.InverseTransformPoint(transform.position);
    }

    /// <summary>
    /// The position is restored before the targets are sent to, so they run after it is updated.
    /// </summary>
    public void LateUpdate()
    {
        UpdateRelativeTransform();

        //this is called late, after the main follow action
        foreach (ComponentDelegate target in targets)
        {
            target.SendMessage(SendMessageOptions.DontRequireReceiver);
        }
    }
    private void UpdateRelativeTransform()
    {
        // With no parent, the position is left alone; relativePosition was never set either.
        if (ParentTransformFacade == null)
        {
            return;
        }

        transform.position = ParentTransformFacade.TransformPoint(relativePosition);
    }
}
