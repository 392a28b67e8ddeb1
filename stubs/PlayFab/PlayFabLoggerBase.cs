// Stand-in for the PlayFab SDK's logger base (PlayFab.Internal.PlayFabLoggerBase). From its making it collects
// Unity's log lines (Application.logMessageReceived); Update hands the lines gathered since the last call to
// the subclass's upload hooks: BeginUploadLog, one UploadLog per line, EndUploadLog.
using System.Collections.Generic;
using UnityEngine;

namespace PlayFab.Internal
{
	public abstract class PlayFabLoggerBase
	{
		readonly Queue<string> lines = new Queue<string>();

		protected PlayFabLoggerBase() { Application.logMessageReceived += HandleUnityLog; }

		// Stops collecting; lines already gathered still go out at the next Update.
		public virtual void OnDisable() { Application.logMessageReceived -= HandleUnityLog; }

		public virtual void Update()
		{
			string[] batch;
			lock (lines) { if (lines.Count == 0) return; batch = lines.ToArray(); lines.Clear(); }
			BeginUploadLog();
			foreach (string line in batch) UploadLog(line);
			EndUploadLog();
		}

		void HandleUnityLog(string message, string stackTrace, LogType type)
		{
			string line = type + ": " + message;
			if ((type == LogType.Error || type == LogType.Exception) && !string.IsNullOrEmpty(stackTrace)) line += "\n" + stackTrace;
			lock (lines) lines.Enqueue(line);
		}

		protected abstract void BeginUploadLog();
		protected abstract void UploadLog(string message);
		protected abstract void EndUploadLog();
	}
}
