// Stand-in for the FMOD Studio sound engine and its Unity integration (namespaces FMOD, FMOD.Studio,
// FMODUnity). It plays nothing: RuntimeManager makes event instances that keep their path, parameters
// and state, and every start is recorded in RuntimeManager.played so tests can see which sound was asked for.
using System;
using System.Collections.Generic;

namespace FMOD
{
	public enum RESULT { OK, ERR_INVALID_PARAM }
}

namespace FMOD.Studio
{
	public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

	public class EventInstance
	{
		public readonly string path;
		// Parameters set by name; those set by index are kept under "#<index>" (the event's layout is not known here).
		public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public bool playing { get; private set; }
		public int cuesTriggered { get; private set; }

		internal EventInstance(string path) { this.path = path; }

		public RESULT start()
		{
			playing = true;
			FMODUnity.RuntimeManager.played.Add(new FMODUnity.PlayedEvent(path, parameters, UnityEngine.Time.time));
			return RESULT.OK;
		}
		public RESULT stop(STOP_MODE mode) { playing = false; return RESULT.OK; }
		public RESULT setParameterValue(string name, float value)
		{
			if (string.IsNullOrEmpty(name)) return RESULT.ERR_INVALID_PARAM;
			parameters[name] = value;
			return RESULT.OK;
		}
		public RESULT setParameterValueByIndex(int index, float value)
		{
			if (index < 0) return RESULT.ERR_INVALID_PARAM;
			parameters["#" + index] = value;
			return RESULT.OK;
		}
		public RESULT triggerCue() { cuesTriggered++; return RESULT.OK; }
	}
}

namespace FMODUnity
{
	// Marks a string field as an FMOD event path (an inspector picker in Unity).
	[AttributeUsage(AttributeTargets.Field)]
	public class EventRefAttribute : Attribute { }

	// One start of an event: its path, the parameters it had then, and the game time.
	public class PlayedEvent
	{
		public readonly string path;
		public readonly Dictionary<string, float> parameters;
		public readonly float time;
		public PlayedEvent(string path, Dictionary<string, float> parameters, float time)
		{
			this.path = path; this.parameters = new Dictionary<string, float>(parameters); this.time = time;
		}
		public override string ToString() { return path; }
	}

	public static class RuntimeManager
	{
		// Every event started, oldest first; cleared when the engine stand-in resets.
		public static readonly List<PlayedEvent> played = new List<PlayedEvent>();
		// Every instance made, oldest first.
		public static readonly List<FMOD.Studio.EventInstance> instances = new List<FMOD.Studio.EventInstance>();
		static RuntimeManager() { UnityEngine.EngineLoop.onReset += () => { played.Clear(); instances.Clear(); }; }

		public static FMOD.Studio.EventInstance CreateInstance(string path)
		{
			FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(path);
			instances.Add(instance);
			return instance;
		}
	}
}
