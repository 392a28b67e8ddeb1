using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: righe lanes (x) by colonne columns (y) of WayPointScript cells, one world unit apart
/// so that a walk of n cells plays the n-step animation. LEFT's home column is y = 0 and RIGHT's
/// y = colonne - 1: they hold each side's starting cells and its summoner's hit points. Answers the
/// pieces' questions about the cells (walks, targets, lines, neighbours) and lights the cells.
/// </summary>
public class BoardManager : MonoBehaviour
{
	public static BoardManager Instance;

	public int righe = 4;
	public int colonne = 8;

	// Icons and markers every cell copies in WayPointScript.Start (each needs a SpriteRenderer).
	public GameObject spade;
	public GameObject piede;
	public GameObject dropZone;
	public GameObject selectedCharPrefab;

	const float cellSize = 1f;

	WayPointScript[,] grid;
	// What the board schema put on the cells (walls hold theirs, glyphs only lie on them).
	List<GameObject> schemaObjects = new List<GameObject>();

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;

		CreateMissingTemplates();
		// Built here so the cells exist before the match starts: the AIs and the tutorials read them
		// before OnStart.
		BuildBoard();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Readies the board for a match: home columns become the starting cells and the summoners' hit
	/// points, then the match's schema places its walls and glyphs.
	/// </summary>
	public void OnStart()
	{
		// A board of other measures than the one built in Awake is built anew.
		if (grid == null || grid.GetLength(0) != righe || grid.GetLength(1) != colonne)
		{
			ClearSchema();
			if (grid != null)
			{
				foreach (WayPointScript wp in grid)
					Destroy(wp.gameObject);
			}
			BuildBoard();
		}
		ClearSchema();

		foreach (WayPointScript wp in grid)
		{
			wp.UnmakeStarter();
			wp.summonerHitPoint = false;
			wp.side = HalfOf(wp.coordinate.y);
		}
		for (int x = 0; x < righe; x++)
		{
			foreach (Side s in new Side[] { Side.LEFT, Side.RIGHT })
			{
				WayPointScript home = grid[x, HomeColumn(s)];
				home.side = s;
				home.summonerHitPoint = true;
				home.makeStarter();
			}
		}

		PlaceSchema(GetMatchSchema());
	}

	#region Building

	void CreateMissingTemplates()
	{
		// Not wired in the scene: plain sprite objects, kept under the board with their renderer off.
		if (spade == null)
			spade = CreateTemplate("spade");
		if (piede == null)
			piede = CreateTemplate("piede");
		if (dropZone == null)
			dropZone = CreateTemplate("DropZone");
		if (selectedCharPrefab == null)
			selectedCharPrefab = CreateTemplate("SelectedChar");
	}

	GameObject CreateTemplate(string templateName)
	{
		GameObject go = new GameObject(templateName);
		go.transform.SetParent(transform, false);
		go.AddComponent<SpriteRenderer>().enabled = false;
		return go;
	}

	void BuildBoard()
	{
		grid = new WayPointScript[righe, colonne];
		for (int x = 0; x < righe; x++)
		{
			for (int y = 0; y < colonne; y++)
			{
				grid[x, y] = CreateCell(x, y);
			}
		}
	}

	/// <summary>
	/// A cell: its own SpriteRenderer (makeStarter needs it), a collider for the pointer's ray and
	/// the pieces' triggers, and the filter children WayPointScript.Start looks up by name.
	/// </summary>
	WayPointScript CreateCell(int x, int y)
	{
		GameObject cell = new GameObject("WayPoint_" + x + "_" + y);
		cell.transform.SetParent(transform, false);
		// Columns run along world x toward the right summoner, lanes along z; the board is centred.
		cell.transform.localPosition = new Vector3((y - (colonne - 1) / 2f) * cellSize, 0, ((righe - 1) / 2f - x) * cellSize);
		cell.AddComponent<SpriteRenderer>();
		cell.AddComponent<BoxCollider>().size = new Vector3(cellSize, 0.1f, cellSize);

		CreateFilter(cell, "attack_filter");
		CreateFilter(cell, "walk_filter");
		CreateFilter(cell, "Filter_3");

		WayPointScript wp = cell.AddComponent<WayPointScript>();
		wp.coordinate = new Coordinate(x, y);
		wp.side = HalfOf(y);
		return wp;
	}

	void CreateFilter(GameObject cell, string filterName)
	{
		GameObject filter = new GameObject(filterName);
		filter.transform.SetParent(cell.transform, false);
		filter.AddComponent<SpriteRenderer>().enabled = false;
	}

	Side HalfOf(int y)
	{
		return y < colonne / 2 ? Side.LEFT : Side.RIGHT;
	}

	int HomeColumn(Side side)
	{
		return side == Side.LEFT ? 0 : colonne - 1;
	}

	/// <summary>
	/// A quest match takes its own walls, training matches the schema of their step, every other
	/// match the first one (the index GetTrainingSchema also falls back on). Null when the schemas
	/// are not loaded.
	/// </summary>
	BoardSchema GetMatchSchema()
	{
		if (MatchManager.Instance != null && MatchManager.Instance.GetMatchInfo().walls != null)
			return QuestWallSchema.CovertToBoardSchema(MatchManager.Instance.GetMatchInfo().walls);
		BoardSchemaUtility utility = FindObjectOfType<BoardSchemaUtility>();
		if (utility == null || !utility.isActive)
			return null;

		int index = 0;
		if (MatchManager.Instance != null && MatchManager.Instance.GetMatchInfo() != null && MatchManager.Instance.GetMatchInfo().training)
			index = utility.GetTrainingSchema();
		return utility.GetSchema(index.ToString());
	}

	void PlaceSchema(BoardSchema schema)
	{
		if (schema == null || schema.schema == null)
			return;

		foreach (BoardBox box in schema.schema)
		{
			WayPointScript wp = getWP(box.coordinates);
			if (wp == null || box.stuff == null || wp.checkCharacter())
				continue;

			GameObject stuff = Instantiate(box.stuff);
			stuff.transform.SetParent(transform);
			stuff.transform.position = wp.transform.position;
			schemaObjects.Add(stuff);

			// A wall takes its cell, and a starting cell under it is no longer one.
			WallCommon wall = stuff.GetComponent<WallCommon>();
			if (wall != null)
			{
				wall.SetCurrentWP(wp);
				wp.setCharacter(wall);
				wall.OnStart();
				wp.UnmakeStarter();
			}
		}
	}

	void ClearSchema()
	{
		foreach (GameObject stuff in schemaObjects)
		{
			if (stuff == null)
				continue;
			WallCommon wall = stuff.GetComponent<WallCommon>();
			if (wall != null && wall.GetCurrentWP() != null && wall.GetCurrentWP().getCharacter() == wall)
				wall.GetCurrentWP().removeCharacter();
			Destroy(stuff);
		}
		schemaObjects.Clear();
	}

	#endregion

	#region Cells

	/// <summary>
	/// Null outside the board.
	/// </summary>
	public WayPointScript getWP(Coordinate c)
	{
		if (grid == null || c == null || c.x < 0 || c.x >= righe || c.y < 0 || c.y >= colonne)
			return null;
		return grid[c.x, c.y];
	}

	WayPointScript Ahead(WayPointScript from, Side side, int cells)
	{
		return getWP(new Coordinate(from.coordinate.x, from.coordinate.y + cells * (int)side));
	}

	/// <summary>
	/// One starting cell per lane, indexed by lane (null for a lane without one): the one nearest
	/// the side's home column, a free one before an occupied one. Empty when the side has none.
	/// </summary>
	public List<WayPointScript> getStarter(Side side)
	{
		List<WayPointScript> starters = new List<WayPointScript>();
		bool any = false;
		for (int x = 0; x < righe; x++)
		{
			WayPointScript found = null;
			for (int i = 0; i < colonne; i++)
			{
				WayPointScript wp = grid[x, side == Side.LEFT ? i : colonne - 1 - i];
				if (!wp.isStarter(side, null))
					continue;
				if (found == null || (found.checkCharacter() && !wp.checkCharacter()))
					found = wp;
			}
			starters.Add(found);
			any |= found != null;
		}
		return any ? starters : new List<WayPointScript>();
	}

	/// <summary>
	/// Every piece in the lane, walls too.
	/// </summary>
	public List<PedinaCommon> GetRowElements(int lane)
	{
		List<PedinaCommon> elements = new List<PedinaCommon>();
		if (lane < 0 || lane >= righe)
			return elements;
		for (int y = 0; y < colonne; y++)
		{
			if (grid[lane, y].checkCharacter())
				elements.Add(grid[lane, y].getCharacter());
		}
		return elements;
	}

	public bool HasAWallInFront(WayPointScript wp, Side side)
	{
		if (wp == null)
			return false;
		WayPointScript front = Ahead(wp, side, 1);
		return front != null && front.getCharacter() is WallCommon;
	}

	/// <summary>
	/// The free cell nearest to wp (wp itself when free), staying in its column on a tie.
	/// </summary>
	public WayPointScript GetNearestFreeWaypoint(WayPointScript wp)
	{
		if (wp == null)
			return null;
		WayPointScript best = null;
		int bestDistance = int.MaxValue, bestColumnDistance = int.MaxValue;
		foreach (WayPointScript cell in grid)
		{
			if (cell.checkCharacter())
				continue;
			int columnDistance = Mathf.Abs(cell.coordinate.y - wp.coordinate.y);
			int distance = Mathf.Abs(cell.coordinate.x - wp.coordinate.x) + columnDistance;
			if (distance < bestDistance || (distance == bestDistance && columnDistance < bestColumnDistance))
			{
				best = cell;
				bestDistance = distance;
				bestColumnDistance = columnDistance;
			}
		}
		return best;
	}

	bool IsEnemyHitPoint(WayPointScript wp, Side side)
	{
		return wp.summonerHitPoint && wp.side != side;
	}

	#endregion

	#region Walking and targets

	/// <summary>
	/// The cell one step from "from", or null when the way is closed: off the board, a wall, an
	/// enemy piece, or the enemy's home column (its summoner's, hit from the cell before). An ally's
	/// cell is returned: the walker passes over it (PedinaCommon.move skips occupied cells).
	/// </summary>
	public WayPointScript moveToNextWayPoint(Direction direction, Side side, WayPointScript from, PedinaCommon pc)
	{
		if (from == null)
			return null;

		Coordinate c = new Coordinate(from.coordinate.x, from.coordinate.y);
		switch (direction)
		{
			case Direction.FORWARD:
				c.y += (int)side;
				break;
			case Direction.BACK:
				c.y -= (int)side;
				break;
			case Direction.UP:
				c.x -= 1;
				break;
			case Direction.DOWN:
				c.x += 1;
				break;
		}

		WayPointScript next = getWP(c);
		if (next == null || IsEnemyHitPoint(next, side))
			return null;
		PedinaCommon other = next.getCharacter();
		if (other != null && other != pc && (!other.targettable || other.side != side))
			return null;
		return next;
	}

	/// <summary>
	/// What pc would hit from "from" within reach cells ahead: the first enemy piece, or else an
	/// empty cell of the enemy's home column, which stands for the enemy summoner. Allies are shot
	/// over; a wall closes the line. Null when nothing is in reach.
	/// </summary>
	public WayPointScript getAttackList(PedinaCommon pc, int reach, WayPointScript from)
	{
		if (pc == null)
			return null;
		return FindTarget(pc.side, pc, reach, from);
	}

	WayPointScript FindTarget(Side side, PedinaCommon self, int reach, WayPointScript from)
	{
		if (from == null)
			return null;
		for (int k = 1; k <= reach; k++)
		{
			WayPointScript wp = Ahead(from, side, k);
			if (wp == null)
				return null;
			PedinaCommon other = wp.getCharacter();
			if (other != null && other != self)
			{
				if (!other.targettable)
					return null;
				if (other.side != side)
					return wp;
				continue;
			}
			if (IsEnemyHitPoint(wp, side))
				return wp;
		}
		return null;
	}

	/// <summary>
	/// inReach: what pc's attack hits now (getAttackList with its reach from its cell, the summoner
	/// included). Otherwise the first enemy piece anywhere ahead in its lane, up to a wall.
	/// </summary>
	public WayPointScript GetFirstEnemyInLine(PedinaCommon pc, bool inReach)
	{
		if (pc == null || pc.GetCurrentWP() == null)
			return null;
		if (inReach)
			return getAttackList(pc, pc.attackCoordinatesOffset, pc.GetCurrentWP());

		foreach (WayPointScript wp in GetNInFrontWP(pc.GetCurrentWP(), pc.side, colonne))
		{
			PedinaCommon other = wp.getCharacter();
			if (other == null || other == pc)
				continue;
			if (!other.targettable)
				return null;
			if (other.side != pc.side)
				return wp;
		}
		return null;
	}

	/// <summary>
	/// Up to n cells ahead of wp in its lane, nearest first, whatever stands on them.
	/// </summary>
	public List<WayPointScript> GetNInFrontWP(WayPointScript wp, Side side, int n)
	{
		List<WayPointScript> cells = new List<WayPointScript>();
		if (wp == null)
			return cells;
		for (int k = 1; k <= n; k++)
		{
			WayPointScript next = Ahead(wp, side, k);
			if (next == null)
				break;
			cells.Add(next);
		}
		return cells;
	}

	/// <summary>
	/// Every piece that can be targeted ahead of wp in its lane, of either side.
	/// </summary>
	public List<PedinaCommon> GetAllInFrontUnit(WayPointScript wp, Side side)
	{
		List<PedinaCommon> units = new List<PedinaCommon>();
		foreach (WayPointScript cell in GetNInFrontWP(wp, side, colonne))
		{
			if (cell.checkCharacter() && cell.getCharacter().targettable)
				units.Add(cell.getCharacter());
		}
		return units;
	}

	/// <summary>
	/// The pieces that can be targeted on the four cells beside wp (not wp's own), of either side.
	/// </summary>
	public List<PedinaCommon> GetNeighborsUnit(WayPointScript wp)
	{
		List<PedinaCommon> units = new List<PedinaCommon>();
		if (wp == null)
			return units;
		int x = wp.coordinate.x, y = wp.coordinate.y;
		foreach (Coordinate c in new Coordinate[] { new Coordinate(x - 1, y), new Coordinate(x + 1, y), new Coordinate(x, y - 1), new Coordinate(x, y + 1) })
		{
			WayPointScript cell = getWP(c);
			if (cell != null && cell.checkCharacter() && cell.getCharacter().targettable)
				units.Add(cell.getCharacter());
		}
		return units;
	}

	#endregion

	#region Highlights

	/// <summary>
	/// The turn a placed piece would play from its cell (nothing to walk when it cannot move).
	/// </summary>
	public void illuminaPath(PedinaCommon pc)
	{
		if (pc == null || pc.GetCurrentWP() == null || pc.info == null || pc.currentAttributes == null)
			return;
		List<Direction> path = pc.direction;
		if (pc.currentStates != null && (pc.currentStates.ContainsKey(State.IMMOBILIZED) || pc.currentStates.ContainsKey(State.HIBERNATE)))
			path = new List<Direction>();
		IlluminaPath(pc.attackCoordinatesOffset, path, pc.GetCurrentWP(), pc.info.element, pc.currentAttributes[PedinaAttribute.ATTACK], pc.side, pc);
	}

	/// <summary>
	/// The turn a card's piece would play if it were dropped on "from".
	/// </summary>
	public void illuminaPath(int reach, List<Direction> path, WayPointScript from, Element element, int attack, Side side)
	{
		IlluminaPath(reach, path, from, element, attack, side, null);
	}

	/// <summary>
	/// As PedinaCommon plays a turn: with a target already in reach it does not walk; otherwise it
	/// takes its path's steps (passing over occupied cells) until the way closes or a target comes
	/// in reach. The walked cells show the walk filter, the cells in reach the attack filter up to
	/// the target, and the target the damage it would take (a unit with the elements' wheel).
	/// </summary>
	void IlluminaPath(int reach, List<Direction> path, WayPointScript from, Element element, int attack, Side side, PedinaCommon self)
	{
		if (from == null)
			return;

		WayPointScript current = from;
		if (FindTarget(side, self, reach, current) == null && path != null)
		{
			WayPointScript searching = from;
			foreach (Direction d in path)
			{
				searching = moveToNextWayPoint(d, side, searching, self);
				if (searching == null)
					break;
				if (searching.checkCharacter() && searching.getCharacter() != self)
					continue;
				current = searching;
				current.illumina(side);
				if (FindTarget(side, self, reach, current) != null)
					break;
			}
		}

		WayPointScript target = FindTarget(side, self, reach, current);
		for (int k = 1; k <= reach; k++)
		{
			WayPointScript wp = Ahead(current, side, k);
			if (wp == null)
				break;
			wp.illuminaAttacco();
			if (wp == target || (wp.checkCharacter() && !wp.getCharacter().targettable))
				break;
		}

		if (target == null)
			return;
		PedinaCommon enemy = target.getCharacter();
		if (enemy != null)
		{
			enemy.ShowDamage(attack, element);
			if (enemy.infoCanvas != null)
				enemy.ShowElement(Math.Sign(CompareElement.Compare(element, enemy.info.element)));
			if (RuotaScript.Instance != null)
				RuotaScript.Instance.ShowElement(element, enemy.info.element, attack);
		}
		else
		{
			SummonerScript summoner = SummonerOf(side == Side.LEFT ? Side.RIGHT : Side.LEFT);
			if (summoner != null && summoner.indicatorsManager != null)
				summoner.ShowDamage(attack);
		}
	}

	/// <summary>
	/// Clears the walk, attack, drop and selection filters of every cell, the previews on the pieces
	/// and on the summoners. all: the starting-cell and drag-zone highlights too.
	/// </summary>
	public void resetColors(bool all = false)
	{
		if (grid == null)
			return;
		foreach (WayPointScript wp in grid)
		{
			wp.resetColor();
			PedinaCommon pc = wp.getCharacter();
			if (pc != null && pc.infoCanvas != null)
			{
				pc.HideDamage();
				pc.HideElement();
			}
			if (all && wp.acceso_layer_3 != null)
				wp.acceso_layer_3.enabled = false;
		}
		foreach (Side s in new Side[] { Side.LEFT, Side.RIGHT })
		{
			SummonerScript summoner = SummonerOf(s);
			if (summoner != null && summoner.indicatorsManager != null)
				summoner.HideSpecialFilterOnMe();
		}
	}

	/// <summary>
	/// Lights the free starting cells of the local (left) player.
	/// </summary>
	public void IlluminaFiltroStartSoft()
	{
		foreach (WayPointScript wp in grid)
			wp.illuminaStart();
	}

	public void NascondiFiltroStart()
	{
		foreach (WayPointScript wp in grid)
			wp.resetStart();
	}

	/// <summary>
	/// Shows the drop zone of the left starting cell a card is held over, in place of its soft
	/// starting light. resetColors hides it.
	/// </summary>
	public void IlluminaZonaDiDrop(WayPointScript wp)
	{
		if (wp == null || !wp.isStarter(Side.LEFT, null))
			return;
		wp.IlluminaZonaDiDrop();
		foreach (Transform child in wp.transform)
		{
			if (child.name == dropZone.name + "(Clone)" && child.GetComponent<SpriteRenderer>() != null)
				child.GetComponent<SpriteRenderer>().enabled = true;
		}
		if (wp.acceso_layer_3 != null)
			wp.acceso_layer_3.enabled = false;
	}

	/// <summary>
	/// Marks one cell (the piece a special card is dragged for).
	/// </summary>
	public void IlluminaCasella(WayPointScript wp)
	{
		if (wp != null)
			wp.illuminaStartWalk();
	}

	/// <summary>
	/// Marks the cells of the summoner's pieces of the magic card's element.
	/// </summary>
	public void IlluminaFiltroElemento(Element element, SummonerScript summoner)
	{
		if (summoner == null)
			return;
		foreach (WayPointScript wp in grid)
		{
			PedinaCommon pc = wp.getCharacter();
			if (pc != null && pc.targettable && pc.side == summoner.side && pc.info != null && pc.info.element == element)
				wp.illuminaStartWalk();
		}
	}

	/// <summary>
	/// No cell is a starting cell any more (the tutorials then open the ones they want).
	/// </summary>
	public void RimuoviTuttiStarter()
	{
		foreach (WayPointScript wp in grid)
		{
			wp.resetStart();
			wp.UnmakeStarter();
		}
	}

	/// <summary>
	/// The preview of a special: each entry's cell (damage ones lit as attacked) shows the filter
	/// icon and value on its piece; an entry without a cell goes to the summoner of the entry's
	/// side. side is the side of the piece whose special it is.
	/// </summary>
	public void ShowSpecialFilter(List<SpecialFilterPair> filters, Side side)
	{
		if (filters == null)
			return;
		foreach (SpecialFilterPair filter in filters)
		{
			if (filter.wp != null)
			{
				if (filter.filterType == FilterTypes.Area_Damage || filter.filterType == FilterTypes.Damage)
					filter.wp.illuminaAttacco();
				filter.wp.ShowSpecialFilter(filter.filterType, filter.value);
			}
			else
			{
				SummonerScript summoner = SummonerOf(filter.side);
				if (summoner != null && summoner.indicatorsManager != null)
					summoner.ShowSpecialFilterOnMe(filter.filterType, filter.value);
			}
		}
	}

	/// <summary>
	/// While a magic or special card is dragged the whole board is its drop zone.
	/// </summary>
	public void ActivateMagicDragZone()
	{
		foreach (WayPointScript wp in grid)
		{
			if (wp.acceso_layer_3 != null)
				wp.acceso_layer_3.enabled = true;
		}
	}

	public void DeactivateMagicNoDragZone()
	{
		foreach (WayPointScript wp in grid)
		{
			if (wp.acceso_layer_3 != null)
				wp.acceso_layer_3.enabled = false;
		}
	}

	SummonerScript SummonerOf(Side side)
	{
		if (GameManager.Instance == null)
			return null;
		return side == Side.LEFT ? GameManager.Instance.leftSS : GameManager.Instance.rightSS;
	}

	#endregion
}
