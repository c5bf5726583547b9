using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A set of named string entries kept together under one PlayerPrefs key. Each name and each value
/// is stored as its length, a colon and the text itself, so any name or value comes back as it was.
/// </summary>
public class PlayerPrefsSerializer
{
	private Dictionary<string, string> entries = new Dictionary<string, string>();

	public string Key { get; set; }

	/// <summary>
	/// Replaces the entries with those stored under Key. A missing key gives no entries.
	/// </summary>
	public void Deserialize()
	{
		entries.Clear();

		string text = PlayerPrefs.GetString(Key);
		int position = 0;
		while (position < text.Length)
		{
			string name = ReadText(text, ref position);
			entries[name] = ReadText(text, ref position);
		}
	}

	private static string ReadText(string text, ref int position)
	{
		int separator = text.IndexOf(':', position);
		int length = int.Parse(text.Substring(position, separator - position));
		position = separator + 1 + length;
		return text.Substring(separator + 1, length);
	}

	/// <summary>
	/// Writes every entry, including loaded ones that were not added again.
	/// </summary>
	public void Serialize()
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> entry in entries)
		{
			text.Append(entry.Key.Length).Append(':').Append(entry.Key);
			text.Append(entry.Value.Length).Append(':').Append(entry.Value);
		}

		PlayerPrefs.SetString(Key, text.ToString());
	}

	/// <summary>
	/// Returns whether the entry exists; a missing one gives the type's default value.
	/// </summary>
	public bool GetValue<T>(string key, out T value)
	{
		string text;
		bool found = entries.TryGetValue(key, out text);
		value = found ? Parse<T>(text) : default(T);
		return found;
	}

	public void GetEntries<T>(Dictionary<string, T> entriesToFill)
	{
		foreach (KeyValuePair<string, string> entry in entries)
		{
			entriesToFill[entry.Key] = Parse<T>(entry.Value);
		}
	}

	public void AddEntry(string key, string value)
	{
		entries[key] = value;
	}

	/// <summary>
	/// Stores each value's ToString, overwriting entries of the same name.
	/// </summary>
	public void AddEntries<T>(Dictionary<string, T> entriesToAdd)
	{
		foreach (KeyValuePair<string, T> entry in entriesToAdd)
		{
			entries[entry.Key] = entry.Value.ToString();
		}
	}

	/// <summary>
	/// Values were written with ToString in the current culture, so they are read back in it.
	/// </summary>
	private static T Parse<T>(string text)
	{
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.CurrentCulture);
	}
}
