/*
 * Event arguments carrying one PlayerController, set at construction and replaceable afterward
 * through a public setter.
 */
using System;
using UnityEngine;

public class PlayerEventArgs : EventArgs
{
    public PlayerEventArgs(PlayerController player)
    {
        Player = player;
    }

    public PlayerController Player
    {
        get;
        set;
    }
}
