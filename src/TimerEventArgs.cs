/*
 * Event arguments that carry a Timer, which is settable after construction.
 */
using System;
using UnityEngine;

public class TimerEventArgs : EventArgs
{
    public TimerEventArgs(Timer timer)
    {
        Timer = timer;
    }

    public Timer Timer { get; set; }
}
