using System;
using UnityEngine;

/// <summary>
/// Base of the in-game HUD controllers: holds the combo counter and raises Paused when the pause
/// button is pressed.
/// </summary>
public class InGameUIController : MonoBehaviour
{
    public event Action<InGameUIController> Paused;

    [SerializeField] private ComboCounterController comboCounterController;

    public ComboCounterController ComboCounterController
    {
        get { return comboCounterController; }
    }

    public void PauseGame()
    {
        EventUtilities.Notify(Paused, this);
    }
}
