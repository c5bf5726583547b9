/*
 * Invokes an Action with zero, one or two arguments only when it is non-null, so callers can raise
 * events without checking for subscribers.
 */
using System;

public static class EventUtilities
{
	public static void Notify(Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void Notify<ActionArgType>(Action<ActionArgType> action, ActionArgType arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}

	public static void Notify<ActionArgType1, ActionArgType2>(Action<ActionArgType1, ActionArgType2> action, ActionArgType1 arg1, ActionArgType2 arg2)
	{
		if (action != null)
		{
			action(arg1, arg2);
		}
	}
}
