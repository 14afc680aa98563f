using UnityEngine;

/// <summary>
/// Reads and writes a raw JSON array, which JsonUtility cannot take at its root.
/// </summary>
public static class JsonHelper
{
	[System.Serializable]
	private class Wrapper<T>
	{
		public T[] Items;
	}

	public static T[] FromJson<T>(string json)
	{
		return JsonUtility.FromJson<Wrapper<T>>("{\"Items\":" + json + "}").Items;
	}

	/// <summary>
	/// Writes a raw JSON array, the shape that FromJson reads.
	/// </summary>
	public static string ToJson<T>(T[] array)
	{
		string json = JsonUtility.ToJson(new Wrapper<T> { Items = array });
		// Cuts the wrapper's {"Items": and its closing brace.
		return json.Substring(9, json.Length - 10);
	}
}
