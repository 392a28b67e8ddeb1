/*
 * Static pass-through to UnityEngine.Debug that puts the current UTC time in front of log text.
 * Log is silenced when isDebugtime is false, but LogError, LogWarning and LogException always pass
 * through. The logging methods use the overload with or without a context depending on whether one
 * was given.
 */
using System;
using UnityEngine;

public class Debug_
{
	public static bool isDebugtime = true;

	static string getTimestamp()
	{
		// Gives e.g. "14:03:07.125: " in UTC, ending in a colon and space so the message can be
		// appended directly.
		return DateTime.UtcNow.ToString("HH:mm:ss.fff: ");
	}

	public static void Log( object obj, UnityEngine.Object context = null )
	{		
		if (!isDebugtime)
			return;
		if (context == null)
		{
			UnityEngine.Debug.Log( getTimestamp() + obj );
		}
		else
		{
			UnityEngine.Debug.Log( getTimestamp() + obj, context );
		}
	}
	
	public static void LogError( object obj, UnityEngine.Object context = null )
	{
		if (context == null)
		{
			UnityEngine.Debug.LogError( getTimestamp() + obj );
		}
		else
		{
			UnityEngine.Debug.LogError( getTimestamp() + obj, context );
		}
	}
	
	public static void LogWarning( object obj, UnityEngine.Object context = null )
	{
		if (context == null)
		{
			UnityEngine.Debug.LogWarning( getTimestamp() + obj );
		}
		else
		{
			UnityEngine.Debug.LogWarning( getTimestamp() + obj, context );
		}
	}
	
	public static void LogException( Exception exception, UnityEngine.Object context = null )
	{
		UnityEngine.Debug.LogException( exception, context );
	}
	

	public static bool developerConsoleVisible
	{
		get { return UnityEngine.Debug.developerConsoleVisible; }
		set { UnityEngine.Debug.developerConsoleVisible = value; }
	}
	
	public static bool isDebugBuild
	{
		get { return UnityEngine.Debug.isDebugBuild; }
	}
	
	public static void DrawLine( Vector3 start, Vector3 end, Color? color = null, float duration = 0.0f, bool depthTest = true )
	{
		// A null color becomes white, because a Color? parameter cannot have a Color default that
		// is a compile-time constant.
		Color colorReal = color == null ? Color.white : (Color)color;
		UnityEngine.Debug.DrawLine( start, end, colorReal, duration, depthTest );
	}
	
	public static void DrawRay( Vector3 start, Vector3 dir, Color? color = null, float duration = 0.0f, bool depthTest = true )
	{
		Color colorReal = color == null ? Color.white : (Color)color;
		UnityEngine.Debug.DrawRay( start, dir, colorReal, duration, depthTest );
	}
	
	
	public static void Break()
	{
		UnityEngine.Debug.Break();
	}
	
	public static void DebugBreak()
	{
		UnityEngine.Debug.DebugBreak();
	}
	
	public static void ClearDeveloperConsole()
	{
		UnityEngine.Debug.ClearDeveloperConsole();
	}
}
