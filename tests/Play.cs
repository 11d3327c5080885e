using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on fresh PlayerPrefs and drives it by its commands, stepping frames directly.</summary>
public class Play : IDisposable
{
	public readonly StringWriter output = new StringWriter();
	public readonly Host host;

	public Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
		host = new Host(output);
		host.Start();
	}

	public void Run(params string[] commands) { foreach (string c in commands) host.Execute(c); }
	public string Show(string path) { return Host.Show(GameObject.Find(path)); }
	public T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	public void Dispose() { File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")); }
}
