// Stand-in for Unity's services: Application, Time, Input, PlayerPrefs, Resources, Debug, Screen, Camera, audio,
// textures and WWW. There is no renderer and no sound device: clips are blank and the screen is black.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { English, Korean, Unknown }
	public enum KeyCode { Escape, Print }
	public enum TextureFormat { RGB24 }

	/// <summary>
	/// The type argument is ignored and AddComponent adds nothing for it, whereas Unity adds the
	/// required component alongside.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static void Quit() { Engine.quit = true; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>Follows the machine's culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ko": return SystemLanguage.Korean;
					case "en": case "iv": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		/// <summary>A Data folder under the working folder.</summary>
		public static string dataPath { get { return Path.Combine(Environment.CurrentDirectory, "Data"); } }
	}

	public static class Time
	{
		/// <summary>Game time: each frame adds its step times timeScale.</summary>
		public static float time;
		public static float deltaTime = Engine.FixedStep;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>Returns what the host sets: a key or mouse button is held for one frame, an axis until changed.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void PressMouse(int button) { buttons.Add(button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { keys.Clear(); buttons.Clear(); }
		internal static void Clear() { keys.Clear(); buttons.Clear(); axes.Clear(); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Gives the same answer as GetKey: a pressed key lasts exactly one frame here, while
		/// Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		/// <summary>
		/// An axis that was never set gives 0 here. Unity throws an ArgumentException for an axis
		/// not defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
	}

	/// <summary>Kept in a JSON file (PLAYERPREFS_PATH, or PlayerPrefs.json in the working folder) across runs.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json"); }
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}
		static void Save() { File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values)); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			// All values are kept as strings, so GetInt also reads a value stored by SetString
			// when it parses as an integer. Unity keeps the types apart and would return the
			// default.
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		/// <summary>
		/// Each setter rewrites the whole file at once, where Unity writes on quit or on an
		/// explicit Save.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		/// <summary>The host registers its placeholder prefabs and clips here.</summary>
		public static void Register(string path, Object obj) { registry[path] = obj; }
		/// <summary>Null for an unknown path.</summary>
		public static Object Load(string path) { return registry.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public sealed class Material : Object { }
	public static class RenderSettings { public static Material skybox; }

	/// <summary>A blank clip: it plays silently for its length.</summary>
	public sealed class AudioClip : Object { public float length = 1f; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float startedAt = float.NaN;
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = float.NaN; }
		public bool isPlaying { get { return clip != null && !float.IsNaN(startedAt) && (loop || Time.time - startedAt < clip.length); } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 1f;
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}
		Vector2 Extent(float depth)
		{
			float aspect = (float)Screen.width / Screen.height;
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 e = Extent(local.z);
			return new Vector3(0.5f + local.x / (2 * e.x), 0.5f + local.y / (2 * e.y), local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 e = Extent(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * e.x, (v.y - 0.5f) * 2 * e.y, v.z);
		}
	}

	/// <summary>Holds real pixels; with no renderer, ReadPixels reads a black screen.</summary>
	public sealed class Texture2D : Object
	{
		public int width, height;
		readonly byte[] rgb;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			rgb = new byte[width * height * 3];
		}
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(rgb, 0, rgb.Length); }
		/// <summary>There is no GPU to upload to: EncodeToPNG reads the pixels kept here.</summary>
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new MemoryStream();
			WriteBE(ihdr, (uint)width); WriteBE(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(ms, "IHDR", ihdr.ToArray());
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) { raw.WriteByte(0); raw.Write(rgb, y * width * 3, width * 3); }
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			Chunk(ms, "IDAT", z.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
		static void WriteBE(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			WriteBE(s, (uint)data.Length);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteBE(s, ~crc);
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>A real HTTP POST of the form; a coroutine that yields it resumes when it is done.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly System.Threading.Tasks.Task<string> task;
		string failure;
		public WWW(string url, WWWForm form)
		{
			task = Post(url, form);
		}
		async System.Threading.Tasks.Task<string> Post(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage res = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await res.Content.ReadAsStringAsync();
				if (!res.IsSuccessStatusCode) failure = (int)res.StatusCode + " " + res.ReasonPhrase;
				return body;
			}
			catch (Exception e) { failure = e.Message; return ""; }
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return isDone ? task.Result : ""; } }
		public string error { get { return isDone ? failure : null; } }
	}
}
