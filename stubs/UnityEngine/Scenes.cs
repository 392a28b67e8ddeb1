// Stand-in for UnityEngine.SceneManagement. Scene content is the host's part and is not written: loading
// a scene ends the current frame's work, destroys the objects not kept with DontDestroyOnLoad (single
// mode), makes the scene the active one and raises sceneLoaded, where the host builds what it needs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly List<string> loaded = new List<string>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		static SceneManager() { EngineLoop.onReset += () => { loaded.Clear(); }; }

		public static Scene GetActiveScene() { return new Scene { name = EngineLoop.activeScene }; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.endOfFrame.Add(() =>
			{
				if (mode == LoadSceneMode.Single)
				{
					EngineLoop.DestroyScene(null);
					loaded.Clear();
					EngineLoop.activeScene = sceneName;
				}
				loaded.Add(sceneName);
				string was = EngineLoop.activeScene;
				EngineLoop.activeScene = sceneName;
				Debug.Log("Scene loaded: " + sceneName);
				if (sceneLoaded != null) sceneLoaded(new Scene { name = sceneName }, mode);
				if (mode == LoadSceneMode.Additive) EngineLoop.activeScene = was;
				op.isDone = true;
			});
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.endOfFrame.Add(() =>
			{
				EngineLoop.DestroyScene(sceneName);
				loaded.Remove(sceneName);
				if (sceneUnloaded != null) sceneUnloaded(new Scene { name = sceneName });
				op.isDone = true;
			});
			return op;
		}
	}
}
