using UnityEngine;

/// <summary>
/// Reads a raw JSON array, which JsonUtility cannot take at its root.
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
}
