/*
 * Looks up a string value by key, platform and edition in the inspector-filled Keys list. Lookups
 * default to the platform and edition stored by SetPlatform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <description>
/// This class includes unique platform variables.
/// </description>
public class UniPlatformVariables : MonoBehaviour
{

	public static UniPlatformVariables instance = null;

	[HideInInspector]
	public eUniPlatform Platform;
	[HideInInspector]
	public eUniEdition Edition;

	public List<UPVariableItem> Keys = new List<UPVariableItem>();

	void Awake()
	{
		if (instance != null && instance != this)
		{
			// Removes only this duplicate component and leaves its GameObject in place.
			Destroy(this);
			return;
		}

		instance = this;
	}

	public void SetPlatform(eUniPlatform platform, eUniEdition edition)
	{
		Platform = platform;
		Edition = edition;
	}

	public string GetValue(string key, eUniPlatform platform, eUniEdition edition)
	{
		string value = string.Empty;

		if (Keys.Count == 0)
			return value;

		foreach (var item in Keys)
		{
			if (item.VariableName.Equals(key))
			{
				foreach (var varItem in item.VarItems)
				{
					if (varItem.Platform == platform)
					{
						if (varItem.Edition == edition || varItem.Edition == eUniEdition.All || edition == eUniEdition.All)
						{
							value = varItem.Value;
							break;
						}
					}
				}
				// Stops at the first entry with the key, so later entries with the same name are
				// never searched; no match returns the empty string.
				break;
			}
		}
		return value;
	}

	public string GetValue(string key)
	{
		return GetValue(key, Platform, Edition);
	}

	public T GetValue<T>(string key)
	{
		// The boxed string casts only to string or object; any other T throws
		// InvalidCastException.
		return (T)(object)GetValue(key);
	}

	public T GetValue<T>(string key, eUniPlatform platform, eUniEdition edition)
	{
		return (T)(object)GetValue(key, platform, edition);
	}



}
