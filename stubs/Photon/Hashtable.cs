// Stand-in for ExitGames.Client.Photon.Hashtable (Photon's client library, shipped with PUN): the table that
// player and room properties travel in. A missing key reads as null, and foreach gives DictionaryEntry
// items, as in the library.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int x) : base(x) { }

		public new object this[object key]
		{
			get
			{
				object ret;
				TryGetValue(key, out ret);
				return ret;
			}
			set { base[key] = value; }
		}

		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this)
				yield return new DictionaryEntry(pair.Key, pair.Value);
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (object key in Keys) items.Add("(" + key.GetType().Name + ")" + key + "=" + (this[key] == null ? "null" : "(" + this[key].GetType().Name + ")" + this[key]));
			return "{" + string.Join(", ", items.ToArray()) + "}";
		}

		public object Clone()
		{
			Hashtable copy = new Hashtable(Count);
			foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this) copy.Add(pair.Key, pair.Value);
			return copy;
		}
	}
}
