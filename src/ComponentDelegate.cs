/*
 * Serializable target and message name; SendMessage forwards the message with the given options
 * and does nothing when the target is unset or destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class ComponentDelegate
{
	[SerializeField] private MonoBehaviour target;
	[SerializeField] private string message;

	public MonoBehaviour Target
	{
		get { return target; }
	}

	public string Message
	{
		get { return message; }
	}

	public void SendMessage(SendMessageOptions options)
	{
		if (target)
		{
			target.SendMessage(message, options);
		}
	}
}
