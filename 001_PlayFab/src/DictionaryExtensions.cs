using System.Collections.Generic;

public static class DictionaryExtensions
{
	//copia nel dizionario le coppie di other: una chiave gia' presente prende il valore nuovo
	public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> other)
	{
		if (other == null)
		{
			return;
		}
		foreach (KeyValuePair<TKey, TValue> pair in other)
		{
			dictionary[pair.Key] = pair.Value;
		}
	}
}
