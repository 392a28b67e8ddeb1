using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the game tables shipped as CSV text assets and hands each result to its event, with
/// fail true when the table is missing or malformed. Each event is emptied once raised, so a
/// subscriber (added right before its Load call) hears one answer and a destroyed one is not kept.
/// Fields are separated by ';', lists inside a field by '|'; empty lines and lines starting with
/// '#' are skipped, and the first line is the header.
/// </summary>
public class CSVReader : MonoBehaviour
{
	private static CSVReader instance;
	/// <summary>
	/// Set in Awake; a caller that wakes first on the same object still finds it.
	/// </summary>
	public static CSVReader Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<CSVReader>();
			return instance;
		}
	}

	/// <summary>
	/// Board schemas: id;x;y;stuff. One row per object placed (stuff is the Resources path of its
	/// prefab); a row with the id alone is a schema with nothing on the board.
	/// </summary>
	public const string schemasPath = "CSV/BoardSchemas";
	/// <summary>
	/// Chest table, one row per chest and arena:
	/// chestType;arena;secondsOpenCap;chestColor;chestBackgroundColor;cardsNumber;probability;runes;runeProbability.
	/// cardsNumber and probability have one value per rarity (common first), runeProbability one
	/// per RuneType. An arena without a row gives what the arena before it gives.
	/// </summary>
	public const string chestsPath = "CSV/Chests";
	/// <summary>
	/// The chests won in turn after a match, one chest type a line.
	/// </summary>
	public const string chestRewardsPath = "CSV/ChestRewards";

	public Action<List<BoardSchema>, bool> LoadSchemasListEvent = delegate (List<BoardSchema> list, bool fail) { };
	public Action<List<ChestElement>, bool> LoadChestListEvent = delegate (List<ChestElement> list, bool fail) { };
	public Action<List<ChestType>, bool> LoadChestTypeRewardListEvent = delegate (List<ChestType> list, bool fail) { };

	private List<BoardSchema> schemas;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	#region BOARD SCHEMAS
	/// <summary>
	/// The schemas are read once and kept; reload reads the table again.
	/// </summary>
	public void LoadSchemas(bool reload)
	{
		bool fail = false;
		if (reload || schemas == null)
		{
			schemas = null;
			try
			{
				schemas = ParseSchemas(ReadRows(schemasPath));
			}
			catch (Exception e)
			{
				Debug.LogError("CSV READER: " + schemasPath + ": " + e.Message);
				fail = true;
			}
		}

		Action<List<BoardSchema>, bool> handler = LoadSchemasListEvent;
		LoadSchemasListEvent = delegate (List<BoardSchema> list, bool f) { };
		handler(schemas, fail);
	}

	private List<BoardSchema> ParseSchemas(List<string[]> rows)
	{
		List<BoardSchema> result = new List<BoardSchema>();
		foreach (string[] row in rows)
		{
			string id = row[0];
			BoardSchema schema = result.Find(x => x.id == id);
			if (schema == null)
			{
				schema = ScriptableObject.CreateInstance<BoardSchema>();
				schema.name = id;
				schema.id = id;
				schema.schema = new List<BoardBox>();
				result.Add(schema);
			}
			if (row.Length < 3 || row[1].Length == 0)
				continue;

			BoardBox box = new BoardBox();
			box.coordinates = new Coordinate(ParseInt(row[1]), ParseInt(row[2]));
			if (row.Length > 3 && row[3].Length > 0)
			{
				box.stuff = Resources.Load<GameObject>(row[3]);
				if (box.stuff == null)
					Debug.LogWarning("CSV READER: prefab non trovato " + row[3] + " nello schema " + id);
			}
			schema.schema.Add(box);
		}
		return result;
	}
	#endregion

	#region CHESTS
	public void LoadChestExtraction()
	{
		List<ChestElement> chests = null;
		bool fail = false;
		try
		{
			chests = ParseChests(ReadRows(chestsPath));
		}
		catch (Exception e)
		{
			Debug.LogError("CSV READER: " + chestsPath + ": " + e.Message);
			fail = true;
		}

		Action<List<ChestElement>, bool> handler = LoadChestListEvent;
		LoadChestListEvent = delegate (List<ChestElement> list, bool f) { };
		handler(chests, fail);
	}

	private List<ChestElement> ParseChests(List<string[]> rows)
	{
		List<ChestElement> result = new List<ChestElement>();
		// Per chest: its arenas as read, later turned into arrays indexed by arena - 1.
		Dictionary<ChestType, SortedDictionary<int, ChestExtraction[]>> arenas = new Dictionary<ChestType, SortedDictionary<int, ChestExtraction[]>>();

		foreach (string[] row in rows)
		{
			if (row.Length < 9)
				throw new FormatException("riga incompleta: " + string.Join(";", row));

			ChestType type = (ChestType)Enum.Parse(typeof(ChestType), row[0], true);
			int arena = ParseInt(row[1]);
			if (arena < 1)
				throw new FormatException("arena non valida: " + row[1]);

			ChestElement chest = result.Find(x => x.chestType == type);
			if (chest == null)
			{
				chest = new ChestElement();
				chest.chestType = type;
				chest.secondsOpenCap = ParseInt(row[2]);
				chest.chestColor = ParseColor(row[3]);
				chest.chestBackgroundColor = ParseColor(row[4]);
				result.Add(chest);
				arenas.Add(type, new SortedDictionary<int, ChestExtraction[]>());
			}

			ChestExtraction cards = new ChestExtraction();
			cards.cardsNumber = ParseIntList(row[5]);
			cards.probability = ParseFloatList(row[6]);
			if (cards.cardsNumber.Length != 5 || cards.probability.Length != 5)
				throw new FormatException("servono 5 valori per rarità: " + string.Join(";", row));

			ChestExtraction runes = new ChestExtraction();
			runes.cardsNumber = new int[] { ParseInt(row[7]) };
			runes.probability = ParseFloatList(row[8]);

			arenas[type][arena] = new ChestExtraction[] { cards, runes };
		}

		foreach (ChestElement chest in result)
		{
			SortedDictionary<int, ChestExtraction[]> byArena = arenas[chest.chestType];
			int last = byArena.Keys.Last();

			chest.cardsExtraction = new ChestExtraction[last];
			chest.runeExtraction = new ChestExtraction[last];
			// An arena before the first row gives what the first row gives.
			ChestExtraction[] previous = byArena.Values.First();
			for (int a = 1; a <= last; a++)
			{
				ChestExtraction[] e;
				if (!byArena.TryGetValue(a, out e))
					e = previous;
				chest.cardsExtraction[a - 1] = e[0];
				chest.runeExtraction[a - 1] = e[1];
				previous = e;
			}
		}
		return result;
	}

	public void LoadChestRewardList()
	{
		List<ChestType> rewards = null;
		bool fail = false;
		try
		{
			rewards = new List<ChestType>();
			foreach (string[] row in ReadRows(chestRewardsPath))
				rewards.Add((ChestType)Enum.Parse(typeof(ChestType), row[0], true));
			if (rewards.Count == 0)
				throw new FormatException("lista vuota");
		}
		catch (Exception e)
		{
			Debug.LogError("CSV READER: " + chestRewardsPath + ": " + e.Message);
			rewards = null;
			fail = true;
		}

		Action<List<ChestType>, bool> handler = LoadChestTypeRewardListEvent;
		LoadChestTypeRewardListEvent = delegate (List<ChestType> list, bool f) { };
		handler(rewards, fail);
	}
	#endregion

	#region PARSING
	/// <summary>
	/// The rows after the header, fields trimmed. A missing table throws.
	/// </summary>
	private List<string[]> ReadRows(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
			throw new Exception("tabella non trovata");

		List<string[]> rows = new List<string[]>();
		bool header = true;
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			if (header)
			{
				header = false;
				continue;
			}
			string[] fields = line.Split(';');
			for (int i = 0; i < fields.Length; i++)
				fields[i] = fields[i].Trim();
			rows.Add(fields);
		}
		return rows;
	}

	private static int ParseInt(string s)
	{
		return int.Parse(s, CultureInfo.InvariantCulture);
	}

	private static int[] ParseIntList(string s)
	{
		if (s.Length == 0)
			return new int[0];
		return Array.ConvertAll(s.Split('|'), x => ParseInt(x.Trim()));
	}

	private static float[] ParseFloatList(string s)
	{
		if (s.Length == 0)
			return new float[0];
		return Array.ConvertAll(s.Split('|'), x => float.Parse(x.Trim(), CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// #RRGGBB or #RRGGBBAA.
	/// </summary>
	private static Color ParseColor(string s)
	{
		string hex = s.TrimStart('#');
		if (hex.Length != 6 && hex.Length != 8)
			throw new FormatException("colore non valido: " + s);
		float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
		float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
		float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
		float a = hex.Length == 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
		return new Color(r, g, b, a);
	}
	#endregion
}
