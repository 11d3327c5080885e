// The host's commands, one a line; Program feeds it standard input, tests call it directly.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class Host
{
	readonly TextWriter output;
	/// <summary>When true, wait runs at the pace of real time; tests step as fast as they can.</summary>
	public bool realTime;

	public Host(TextWriter output) { this.output = output; }

	/// <summary>Empties the engine, registers the resources and loads intro.</summary>
	public void Start()
	{
		// Emptying the engine and the cloud first lets Start run again from no rooms and offline.
		Engine.Reset();
		PhotonNetwork.ResetCloud();
		Scenes.RegisterResources();
		// Set before the first load, so every scene, intro included, is echoed to output before it
		// is built.
		Engine.SceneBuilder = scene => { output.WriteLine("scene: " + scene); Scenes.Build(scene); };
		Application.LoadLevel("intro");
		Engine.LoadNow();
	}

	public void Wait(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		// Rounded up, less a thousandth so float error adds no step: with a FixedStep of 0.02,
		// wait 1 gives 50 steps, wait 0.05 gives 3, and wait 0 gives none.
		int frames = Mathf.CeilToInt(seconds / Engine.FixedStep - 1e-3f);
		for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
		{
			Engine.Step();
			// How far simulated time runs ahead of the clock: at step 10 of 0.02 s with 150 ms
			// elapsed, 50 ms is slept; a negative lead sleeps nothing.
			int ahead = (int)(i * Engine.FixedStep * 1000 - clock.ElapsedMilliseconds);
			if (realTime && ahead > 0) System.Threading.Thread.Sleep(ahead);
		}
	}

	/// <summary>GameObject.Find, where a segment "Name[n]" picks the n-th active child so named (from 0).</summary>
	static GameObject Find(string path)
	{
		// Only the first indexed segment is split out: for "UI Root/Grid/Row[2]/Label" the groups
		// are "UI Root/Grid/", "Row", "2" and "/Label"; a path with no index goes straight to
		// GameObject.Find.
		Match m = Regex.Match(path, @"^(.*?)([^/]*)\[(\d+)\](.*)$");
		GameObject go = m.Success ? null : GameObject.Find(path);
		if (m.Success)
		{
			Transform t = Find(m.Groups[1].Value.TrimEnd('/')).transform;
			// Only active children with that name count, in child order; an index past their count
			// leaves t null.
			t = t.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.name == m.Groups[2].Value).Skip(int.Parse(m.Groups[3].Value)).FirstOrDefault();
			// Later segments match active direct children by plain name, brackets included, and
			// the first match wins; a miss carries null through to the end.
			foreach (string name in m.Groups[4].Value.Split('/', StringSplitOptions.RemoveEmptyEntries))
				t = t?.Cast<Transform>().FirstOrDefault(c => c.gameObject.activeSelf && c.name == name);
			go = t?.gameObject;
		}
		if (go == null) throw new ArgumentException("nothing at " + path);
		return go;
	}
	/// <summary>
	/// Depth-first: each child is tested before its own children, inactive ones included; gives the
	/// first match or null.
	/// </summary>
	static Transform Child(Transform t, string name)
	{
		foreach (Transform c in t)
		{
			if (c.name == name) return c;
			Transform found = Child(c, name);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>Runs one command line; false once the program should end.</summary>
	public bool Execute(string line)
	{
		// A double-quoted run is one word without its quotes, so paths with spaces can be given;
		// "" gives an empty word.
		List<string> a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
		if (a.Count == 0) return true;
		try
		{
			switch (a[0])
			{
				case "wait": Wait(Float(a[1])); break;
				case "tap":
					GameObject target = Find(a[1]);
					if (a.Count > 3)
					{
						// Sought under the target first, anywhere in its subtree, then as a scene
						// path.
						Transform named = Child(target.transform, a[3]) ?? Find(a[3]).transform;
						Engine.SendToObject(target, a[2], named);
					}
					else Engine.SendToObject(target, a[2]);
					break;
				case "type":
					GameObject field = Find(a[1]);
					string text = a.Count > 2 ? a[2] : "";
					// An input wins over a popup list; with neither, the NullReferenceException is
					// reported below.
					if (field.GetComponent<UIInput>()) field.GetComponent<UIInput>().value = text;
					else field.GetComponent<UIPopupList>().value = text;
					break;
				case "drag": Engine.SendToObject(Find(a[1]), "OnDrag", new Vector2(0, Float(a[2]))); break;
				case "release": Engine.SendToObject(Find(a[1]), "OnPress", false); break;
				// Enum.Parse is case-sensitive and throws ArgumentException on an unknown key
				// name.
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Engine.Step(); break;
				case "mouse": Input.PressMouse(int.Parse(a[1])); Engine.Step(); break;
				case "axis": Input.SetAxis(a[1], Float(a[2])); break;
				case "show": if (a.Count > 1) output.WriteLine(a[1] + ": " + Show(Find(a[1]))); else ShowAll(); break;
				case "load": Application.LoadLevel(a[1]); Engine.Step(); break;
				case "room": PhotonNetwork.OpenRoom(a[1], int.Parse(a[2]), int.Parse(a[3]), int.Parse(a[4])); break;
				default: output.WriteLine("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is ArgumentOutOfRangeException || e is FormatException || e is NullReferenceException)
		{
			// A missing word arrives as ArgumentOutOfRangeException from the list; exceptions of
			// other types leave Execute.
			output.WriteLine("error: " + e.Message);
		}
		// Read after the command, so a command that makes the game quit ends the input loop.
		return !Engine.QuitRequested;
	}
	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>What the object shows: a label's text, an input's value, a panel's alpha, a slider's value, else its position.</summary>
	public static string Show(GameObject go)
	{
		// The first component found wins; UILabel and UISprite derive from UIWidget, so they must
		// be tested before its alpha line.
		if (go.GetComponent<UILabel>()) return go.GetComponent<UILabel>().text;
		if (go.GetComponent<UIInput>()) return go.GetComponent<UIInput>().value;
		if (go.GetComponent<UIPopupList>()) return go.GetComponent<UIPopupList>().value;
		if (go.GetComponent<UISprite>()) return go.GetComponent<UISprite>().spriteName;
		if (go.GetComponent<PlaneMover>()) return go.transform.position + " rotation " + go.transform.eulerAngles + " HP " + go.GetComponent<PlaneMover>().HP;
		if (go.GetComponent<AudioSource>()) { AudioSource a = go.GetComponent<AudioSource>(); return (a.clip ? a.clip.name : "no clip") + (a.isPlaying ? " playing" : " stopped"); }
		if (go.GetComponent<UIPanel>()) return "alpha " + go.GetComponent<UIPanel>().alpha;
		if (go.GetComponent<UIWidget>()) return "alpha " + go.GetComponent<UIWidget>().alpha;
		if (go.GetComponent<UISlider>()) return go.GetComponent<UISlider>().value.ToString("0.00");
		if (go.GetComponent<UIToggle>()) return go.GetComponent<UIToggle>().value ? "on" : "off";
		if (go.GetComponent<UITextList>()) return string.Join(" | ", go.GetComponent<UITextList>().lines);
		return go.transform.position + " rotation " + go.transform.eulerAngles;
	}

	/// <summary>Every label and text list of each visible panel.</summary>
	void ShowAll()
	{
		// Only panels above zero alpha are listed; a nested panel is listed on its own pass.
		foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>().Where(p => p.alpha > 0))
			foreach (Transform t in Shown(panel.transform))
				output.WriteLine(PathOf(t) + ": " + Show(t.gameObject));
	}
	/// <summary>The labels and text lists under a panel, not under a panel of their own.</summary>
	static IEnumerable<Transform> Shown(Transform t)
	{
		foreach (Transform c in t)
		{
			// An inactive child hides everything below it; a child with its own panel is left to
			// that panel's pass.
			if (!c.gameObject.activeSelf || c.GetComponent<UIPanel>()) continue;
			if (c.GetComponent<UILabel>() || c.GetComponent<UITextList>()) yield return c;
			foreach (Transform l in Shown(c)) yield return l;
		}
	}
	/// <summary>
	/// The slash path that Find takes, so a printed path can be fed back to show or tap.
	/// </summary>
	public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
