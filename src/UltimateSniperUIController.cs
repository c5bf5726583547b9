/*
 * Holds the Ultimate Sniper timer label behind a read-only property.
 */
using UnityEngine;

public class UltimateSniperUIController : MonoBehaviour
{
    [SerializeField] private UILabel timerLabel;

    public UILabel TimerLabel
    {
        get { return timerLabel; }
    }
}
