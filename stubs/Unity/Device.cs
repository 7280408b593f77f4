// Stand-in for the engine's device, scene components and services (UnityEngine): preferences,
// application, screen, camera, sound, animation, textures, GUI, logging. What the player would see or
// hear is printed through Engine.Show.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }
	public enum SystemLanguage { English }
	public enum KeyCode { Escape }
	public enum TextureFormat { ETC2_RGBA8 }

	public class HideInInspector : Attribute { }

	public class Header : Attribute
	{
		public Header(string header) { }
	}

	/// <summary>Kept in PlayerPrefs.json under the persistent data folder; written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
							values[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				}
				return values;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Always Android in this stub, whatever the host runs; Unity reports the actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Settable here so tests can choose it; in Unity this property is read-only.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>The folder named by the PERSISTENT_DATA_PATH setting, else ./data.</summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "data").FullName; }
		}

		public static void OpenURL(string url)
		{
			Engine.Show("open url: " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.Show("quit");
			Engine.HasQuit = true;
		}

		/// <summary>Writes a blank PNG of the screen's size under the persistent data folder.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			Engine.Show("screenshot: " + path);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are settable in this stub, unlike Unity, where the screen size is
		/// read-only.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string operatingSystem { get { return "Android OS 14"; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Show("vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Labels drawn in the last frame's OnGUI; buttons are never pressed.</summary>
	public static class GUI
	{
		public static readonly List<string> Labels = new List<string>();

		public static void Label(Rect position, string text) { Labels.Add(text); }
		public static bool Button(Rect position, string text) { return false; }
	}

	/// <summary>Orthographic, one world unit a screen pixel, centred on its position.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - 0.5f) * Screen.width, c.y + (p.y - 0.5f) * Screen.height, p.z);
		}
	}

	public class Animation : Behaviour
	{
		public void Play() { Engine.Show("animation: " + name); }
		/// <summary>
		/// Does nothing in this stub, while Unity's Animation.Stop stops the playing animations.
		/// </summary>
		public void Stop() { }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { Engine.Show("sound: " + name); }
	}

	public class Collider : Behaviour { }

	public class Material : Object
	{
		public Color color { get; set; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Ignores every argument and returns an empty sprite, unlike Unity, which builds the
			// sprite from the texture region.
			return new Sprite();
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite { get; set; }
	}

	/// <summary>Holds the bytes of a PNG; its size is read from the PNG's header.</summary>
	public class Texture2D : Object
	{
		byte[] png;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public bool LoadImage(byte[] data)
		{
			// Only PNG data loads here; Unity's LoadImage also accepts JPG.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			png = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		/// <summary>The loaded PNG, or a blank one of this size.</summary>
		public byte[] EncodeToPNG()
		{
			if (png != null)
				return png;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++)
					z.Write(new byte[width + 1], 0, width + 1);
			var file = new MemoryStream();
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			header.Write(BigEndian(width), 0, 4);
			header.Write(BigEndian(height), 0, 4);
			header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
			Chunk(file, "IHDR", header.ToArray());
			Chunk(file, "IDAT", raw.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static byte[] BigEndian(int v)
		{
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}
}
