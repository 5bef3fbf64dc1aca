using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of engine tests: points the stand-in at this folder's Resources and a temporary
/// persistentDataPath, starts from an empty world, and collects the errors logged meanwhile.
/// </summary>
public abstract class EngineFixture : IDisposable
{
	protected readonly List<string> errors = new List<string>();
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));

	protected EngineFixture()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (null != dir && !File.Exists(Path.Combine(dir.FullName, "Game.Tests.csproj")))
			dir = dir.Parent;
		Environment.SetEnvironmentVariable("UNITY_EXTRA_RESOURCES", Path.Combine(dir.FullName, "Resources"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataDir);
		Reset();
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
			errors.Add(condition);
	}

	// Panels unregister as they are destroyed; Scene's public statics and billing are set back by hand.
	static void Reset()
	{
		Host.Reset();
		Scene.supportEscapeKey = true;
		Scene.onEscapeKeyDown = null;
		Scene.onShowPopup = null;
		Scene.onChangeScene = null;
		Scene.onLoadLevelComplete = null;
		Scene.iDirector = null;
		Scene.iSceneDirector = null;
		Common.Store.UncleBill.paid = false;
		Common.Store.UncleBill.purchases = new string[0];
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Reset();
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}
}
