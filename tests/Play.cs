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

	/// <summary>prefs, when given, is the saved data to start from, as JSON of strings.</summary>
	public Play(string prefs = null)
	{
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", path);
		if (prefs != null) File.WriteAllText(path, prefs);
		host = new Host(output);
		host.Start();
	}

	public void Run(params string[] commands) { foreach (string c in commands) host.Execute(c); }
	public string Show(string path) { return Host.Show(GameObject.Find(path)); }
	/// <summary>Starts at the menu, after the intro's 3 seconds.</summary>
	public static Play Menu(string prefs = null)
	{
		Play play = new Play(prefs);
		play.Run("wait 3.1");
		return play;
	}
	/// <summary>Steps the game until the condition holds, letting real time pass for network answers.</summary>
	public void Until(Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++)
		{
			Run("wait 0.02");
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(condition());
	}
	public T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
	}
}
