using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player: no objects, the clock at zero, PlayerPrefs in a new temp folder.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		EngineLoop.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		UnityEngine.Random.InitState(7);
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		if (Directory.Exists(EngineLoop.persistentDataPath)) Directory.Delete(EngineLoop.persistentDataPath, true);
	}
}
