/*
 * Extension helpers that format strings and numbers for display, show or hide a component's
 * GameObject, and parse enum names ignoring case.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public static class MyExtension
{
	#region STRING
	/// <summary>
	/// Splits on spaces, skipping empty words, e.g. "big blind" gives "Big Blind ".
	/// </summary>
	public static string ToPascalCase(this string str)
	{
		// Each word gets its first character upper-cased with the rest kept as is, and is followed
		// by one space; empty or all-space input returns an empty string.
		string[] words = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string newString = string.Empty;

		foreach (string item in words)
		{
			newString += item.ToCharArray()[0].ToString().ToUpper() + item.Substring(1)
				   + " ";
		}
		return newString;
	}

	/// <summary>
	/// The custom format rounds to a whole number and groups thousands with the current culture's
	/// separator, e.g. 1234567.8 gives "1,234,568" in en-US.
	/// </summary>
	public static string ConvertToCommaSeparatedValue(this double amount)
	{
		return amount.ToString("#,##0");
	}

	#endregion

	#region MonoBehaviour
	public static void Open(this MonoBehaviour component)
	{
		if (component.gameObject != null)
		{
			component.gameObject.SetActive(true);
		}
	}

	public static void Close(this MonoBehaviour component)
	{
		if (component.gameObject != null)
		{
			component.gameObject.SetActive(false);
		}
	}
	public static bool isOpen(this MonoBehaviour component)
	{
		return component.gameObject.activeSelf;
	}

	#endregion

	#region GameUtils

	public static string ConvertToCommaSeparatedValue(this long value)
	{
		return value.ToString("#,##0");
	}
	/// <summary>
	/// Spaces go between characters but not after the last, e.g. "123" gives "1 2 3"; empty input
	/// returns an empty string.
	/// </summary>
	public static string ConvertToSpaceValue(this string value)
	{
		String spacedValue = String.Empty;
		for (int i = 0; i < value.Length; i++)
		{
			if (i == value.Length - 1)
			{
				spacedValue = spacedValue + value.Substring(i, 1);
			}
			else
			{
				spacedValue = spacedValue + value.Substring(i, 1) + " ";
			}
		}
		return spacedValue;
	}

	#endregion

	#region GENERICS
	/// <summary>
	/// A name that matches no member makes Enum.Parse throw.
	/// </summary>
	public static T ToEnum<T>(this string value)
	{
		return (T)Enum.Parse(typeof(T), value, true);
	}
	#endregion
}
