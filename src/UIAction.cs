/*
 * Forwards a UI event to a target object by sending the configured message name with this
 * component as the argument, but only when the event category is Click.
 */
using UnityEngine;

public class UIAction : MonoBehaviour {

    public enum UIEventCategory
    {
        None,

        Hover,
        Press,
        Click,
        DoubleClick,
        Select,
        Drag,
        Drop,
        Input,
        Tooltip,
        Scroll,
        Key
    }

    [SerializeField]
	private GameObject targetGameObject;
    [SerializeField]
    private UIEventCategory eventCategory = UIEventCategory.None;
    [SerializeField]
    private string messageName;

    public GameObject TargetGameObject
    {
        get
        {
            return targetGameObject;
        }
        set
        {
            targetGameObject = value;
        }
    }
    public void Fire()
    {
        if(targetGameObject == null) { return; }

        // DontRequireReceiver means a target with no matching method is silently skipped rather
        // than logging an error.
        targetGameObject.SendMessage(messageName, this, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick()
    {
        if(eventCategory == UIEventCategory.Click)
        {
            Fire();
        }
    }
}
