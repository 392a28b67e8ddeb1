using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the native popup plugin's message box (title, text, one button). Nothing is drawn:
/// each message is written to the log and kept in shown; it stays open until its button is pressed
/// (Press), which raises OnComplete.
/// </summary>
public class MobileNativeMessage
{
	public static readonly List<MobileNativeMessage> shown = new List<MobileNativeMessage>();

	public event Action OnComplete = delegate () { };

	public readonly string title;
	public readonly string message;
	public readonly string button;
	public bool isOpen { get; private set; }

	public MobileNativeMessage(string title, string message, string button)
	{
		this.title = title;
		this.message = message;
		this.button = button;
		isOpen = true;
		shown.Add(this);
		Debug.Log("Native message: " + title + " - " + message + " [" + button + "]");
	}

	/// <summary>
	/// The player presses the button: the message closes.
	/// </summary>
	public void Press()
	{
		if (!isOpen)
			return;

		isOpen = false;
		OnComplete();
	}
}
