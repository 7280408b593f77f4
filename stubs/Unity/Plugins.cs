// Stand-ins for the engine-side plug-ins that the game calls: TextMesh Pro (TMPro), 2D Toolkit
// (tk2d*), FingerGestures (FingerDownEvent), MiniJSON (handing on to System.Text.Json) and the
// Android bridge (AndroidJavaClass/AndroidJavaObject) with a stand-in device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = new Color(1f, 1f, 1f);
	}
}

namespace MiniJSON
{
	/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		public static object Deserialize(string json)
		{
			try
			{
				using (var doc = JsonDocument.Parse(json))
					return Value(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Value(JsonElement e)
		{
			long l;
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

public class FingerDownEvent { }

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = new Color(1f, 1f, 1f);
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dCamera : MonoBehaviour { }

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	/// <summary>A tap that lands on the button.</summary>
	public void Click()
	{
		if (OnClick != null)
			OnClick();
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn { get; set; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
	public float VisibleAreaLength { get; set; }
	public float Value { get; set; }
}

/// <summary>The device's current activity: installed apps and the share sheet.</summary>
public class AndroidJavaObject : IDisposable
{
	/// <summary>The packages installed on the stand-in device: none unless a caller adds some.</summary>
	public static readonly List<string> InstalledPackages = new List<string>();

	public T Call<T>(string methodName, params object[] args)
	{
		if (methodName != "PGAppInstalled")
			throw new MissingMethodException(methodName);
		return (T)(object)InstalledPackages.Contains((string)args[0]);
	}

	public void Call(string methodName, params object[] args)
	{
		if (methodName != "SocialShare")
			throw new MissingMethodException(methodName);
		Engine.Show(string.Format("share sheet: {0} | {1} | {2}", args[0], args[1], args[2]));
	}

	public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
	public AndroidJavaClass(string className) { }

	public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
	{
		return new T();
	}
}
