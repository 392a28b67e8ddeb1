// Stand-in for the native popup plugin's message box (title, text, one button). Nothing is drawn: each message is
// written to the log. With no device to show it, its button is never pressed, so OnComplete is not raised.
using System;
using UnityEngine;

public class MobileNativeMessage
{
	public event Action OnComplete = delegate () { };

	public MobileNativeMessage(string title, string message, string button)
	{
		Debug.Log("Native message: " + title + " - " + message + " [" + button + "]");
	}
}
