using UnityEngine;

/// <summary>
/// Maps a target's horizontal anchor to the transform the player moves to when that anchor is
/// chosen.
/// </summary>
[System.Serializable]
public class PlayerPositionConfig
{
    // To be set in editor.
    [SerializeField]
    private TargetAnchor.HorizontalAnchorCategory horizontalAnchor;

    // To be set in editor.
    [SerializeField]
    private Transform playerPosition;

    public TargetAnchor.HorizontalAnchorCategory HorizontalAnchor
    {
        get
        {
            return horizontalAnchor;
        }
    }

    public Transform PlayerPosition
    {
        get
        {
            return playerPosition;
        }
    }
}
