// Stand-in for the FMOD Studio sound engine and its Unity integration (namespaces FMOD, FMOD.Studio,
// FMODUnity). It plays nothing: RuntimeManager makes event instances that keep their path, parameters
// and state.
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
		// Frees the native instance: it leaves RuntimeManager's list.
		public RESULT release()
		{
			FMODUnity.RuntimeManager.instances.Remove(this);
			return RESULT.OK;
		}
	}
}

namespace FMODUnity
{
	// Marks a string field as an FMOD event path (an inspector picker in Unity).
	[AttributeUsage(AttributeTargets.Field)]
	public class EventRefAttribute : Attribute { }

	public static class RuntimeManager
	{
		// Every instance made and not yet released, oldest first; cleared when the engine stand-in resets.
		public static readonly List<FMOD.Studio.EventInstance> instances = new List<FMOD.Studio.EventInstance>();
		static RuntimeManager() { UnityEngine.EngineLoop.onReset += instances.Clear; }

		public static FMOD.Studio.EventInstance CreateInstance(string path)
		{
			FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(path);
			instances.Add(instance);
			return instance;
		}
	}
}
