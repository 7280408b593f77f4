using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: list joining, the DES cipher of saved values, and extension methods on
/// transforms, lists and colours.
/// </summary>
public static class PGUtils
{
	public static string ToCommaString(List<string> list)
	{
		return string.Join(",", list);
	}

	/// <summary>
	/// DES with the first 8 bytes of the key as key and IV; the cipher text is base64.
	/// </summary>
	public static string DES_Encrypt(string text, string key)
	{
		using (DES des = DESFor(key))
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	public static string DES_Decrypt(string text, string key)
	{
		using (DES des = DESFor(key))
		{
			byte[] data = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	static DES DESFor(string key)
	{
		byte[] k = Encoding.UTF8.GetBytes(key);
		Array.Resize(ref k, 8);
		DES des = DES.Create();
		des.Key = k;
		des.IV = k;
		return des;
	}

	public static void PGDestroyAllChilds(this Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
			UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
	}

	public static void PGEach<T>(this List<T> list, Action<T> action)
	{
		list.ForEach(action);
	}

	public static void PGSetLocalPos(this Transform t, Vector3 pos)
	{
		t.localPosition = pos;
	}

	public static void PGResetScale(this Transform t)
	{
		t.localScale = new Vector3(1f, 1f, 1f);
	}

	public static Color PGColorNewAlpha(this Color c, float alpha)
	{
		return new Color(c.r, c.g, c.b, alpha);
	}
}
