/*
 * Exposes a target's editor-set reference sphere collider and a scale attribute that is created on
 * first read, taking the transform's local scale at that moment as its base value.
 */
using UnityEngine;

public class BaseTargetController : MonoBehaviour
{
    // To be set in editor.
    [SerializeField]
    private SphereCollider referenceCollider;
    
    private Vector3LinearAttribute scale;
    
    public SphereCollider ReferenceCollider
    {
        get
        {
            return referenceCollider;
        }
    }
    
    public Vector3LinearAttribute Scale
    {
        get
        {
            if (scale == null)
            {
                scale = new Vector3LinearAttribute();
                scale.BaseValue = transform.localScale;
            }

            return scale;
        }
    }
}
