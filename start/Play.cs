using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The device's touch, typed: one command a line. After each the frames run until the scene settles, then the
// active scene is printed (the log lines are Debug's, printed as they come).
//   show                 each active button by its path, each toggle that is on, each active text with its content, what OnGUI drew
//                        (gui button/label/window and its text); in a match the
//                        hand cards (number, name, mana cost; a placed unit's cell, hit points, attack, states
//                        and special), the opponent's units with the same figures, the summoners' hit points,
//                        special and states, the player's free cells and the tutorial's
//                        hints (what a drag hint drags where, the card a tap hint taps)
//   tap PATH             what a finger's tap sends: the pointer-click handlers (a Button's onClick), else
//                        OnMouseDown, OnMouseUp and OnMouseUpAsButton; "card N" is the hand card numbered N;
//                        "gui TEXT" presses the OnGUI button with that text
//   drag CARD CELL       the hand card (its number in show) dragged onto the board cell "x,y"; CARD may also be
//                        the cell "x,y" of one of the player's units, dragged to another cell
//   type PATH TEXT       sets an input field's text
//   wait SECONDS         that much time passes, on the stand-in clock and the device's date
public static class Play
{
	// Runs one command; false for quit.
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string command = words[0];
		float seconds;
		bool acted = true;
		if (command == "quit") return false;
		try
		{
			if (command == "show") { Show(output); return true; }
			else if (command == "tap" && words.Length >= 2) acted = Tap(line.Trim().Substring(3).Trim(), output);
			else if (command == "drag" && words.Length == 3) acted = Drag(words[1], words[2], output);
			else if (command == "type" && words.Length == 3) acted = Type(words[1], words[2], output);
			else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Wait(seconds);
			else
			{
				output.WriteLine("commands: show, tap PATH, drag CARD CELL, type PATH TEXT, wait SECONDS, quit");
				return true;
			}
		}
		catch (Exception e)
		{
			// As Unity's input does: the handler's exception is logged and the player goes on.
			Debug.LogException(e);
		}
		if (acted) Settle();
		output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		return true;
	}

	// The player waits: the frames run at the pace of the clock, so the device's date (DateTime.Now, which the
	// chests' timers read) moves with the stand-in time, as on a device.
	static void Wait(float seconds)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		int frames = Mathf.CeilToInt(seconds / EngineLoop.frameTime);
		for (int i = 1; i <= frames; i++)
		{
			EngineLoop.Step();
			int ahead = (int)(i * EngineLoop.frameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) System.Threading.Thread.Sleep(ahead);
		}
	}

	// The path of an object in its scene: its parents' names and its own, joined by '/'.
	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static GameObject Find(string path, TextWriter output)
	{
		GameObject go = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => PathOf(g.transform) == path);
		if (go == null) output.WriteLine("nothing at " + path);
		return go;
	}

	static void Show(TextWriter output)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			Button button = go.GetComponent<Button>();
			if (button != null && button.isActiveAndEnabled) output.WriteLine("button " + PathOf(go.transform) + (button.IsInteractable() ? "" : " (off)"));
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null && toggle.isActiveAndEnabled && toggle.isOn) output.WriteLine("toggle " + PathOf(go.transform) + " on");
			foreach (Component c in go.GetComponents<Component>())
			{
				string text = c is TMP_Text ? ((TMP_Text)c).text : c is Text ? ((Text)c).text : c is InputField ? ((InputField)c).text : null;
				if (!string.IsNullOrEmpty(text) && ((Behaviour)c).isActiveAndEnabled) output.WriteLine("text " + PathOf(go.transform) + ": " + text);
			}
		}
		foreach (string drawn in GUI.drawn) output.WriteLine("gui " + drawn);
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.leftSS == null) return;
		List<Card> hand = HandCards();
		for (int i = 0; i < hand.Count; i++)
		{
			CardPedina unit = hand[i] as CardPedina;
			MagicCard magic = hand[i] as MagicCard;
			if (unit != null && unit.pc != null) output.WriteLine("card " + (i + 1) + ": " + unit.info.breed + " " + unit.info.element + ", on the board at "
				+ unit.pc.GetCurrentWP().coordinate.x + "," + unit.pc.GetCurrentWP().coordinate.y + Stats(unit.pc) + (unit.pc.IsSpecialActionAvailable() ? ", special ready"
				: unit.pc.specialAbility != null && unit.pc.specialAbility.MissintTurns() > 0 ? ", special in " + unit.pc.specialAbility.MissintTurns() + " turns" : ""));
			else if (unit != null) output.WriteLine("card " + (i + 1) + ": " + unit.info.breed + " " + unit.info.element + ", mana " + unit.info.manaCost);
			else if (magic != null) output.WriteLine("card " + (i + 1) + ": magic " + magic.info.element + " " + magic.info.name);
		}
		output.WriteLine("mana " + gm.leftSS.GetMana() + ", phase " + gm.faseCorrente + ", turn " + gm.turnoCorrente);
		output.WriteLine("opponent's units: " + string.Join(" ", gm.rightSS.GetPedineInCampo().Select(p => p.info.breed + " " + p.info.element + " at " + p.GetCurrentWP().coordinate.x + "," + p.GetCurrentWP().coordinate.y + Stats(p))));
		output.WriteLine("summoners: " + string.Join(", ", new[] { gm.leftSS, gm.rightSS }.Select(ss => "hp " + ss.GetCurrentHp() + (ss.specialReady ? " special ready" : "") + string.Concat(ss.GetComponentsInChildren<StateEffect>()
			.Where(e => !e.isInPool).Select(e => " " + e.name)))));
		output.WriteLine("free cells: " + string.Join(" ", BoardManager.Instance.getStarter(Side.LEFT)
			.Where(w => w != null && !w.checkCharacter()).Select(w => w.coordinate.x + "," + w.coordinate.y)));
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.CompareTag("Hint")))
		{
			ManoCheDiceDiDraggare drag = go.GetComponent<ManoCheDiceDiDraggare>();
			ZampaCheTiDiceDiDraggare paw = go.GetComponent<ZampaCheTiDiceDiDraggare>();
			Card tapped = drag == null && paw == null && go.name == "TutorialTap" ? NearestCard(go) : null;
			output.WriteLine("hint " + PathOf(go.transform) + (drag != null && drag.startDrag != null ? ": card " + (HandCards().IndexOf(drag.startDrag.GetComponent<Card>()) + 1) + " to cell " + Cell(drag.startDrag.GetComponent<TutorialCardPositiong>() ? drag.startDrag.GetComponent<TutorialCardPositiong>().WPCoord : drag.endDrag)
				: paw != null ? ": cell " + Cell(paw.startDrag.position) + " to cell " + Cell(paw.endDrag.position)
				: tapped != null ? ": card " + (HandCards().IndexOf(tapped) + 1) : ""));
		}
	}

	// A unit's hit points, attack and states, as its bar and icons show them.
	static string Stats(PedinaCommon p)
	{
		return " hp " + p.currentAttributes[PedinaAttribute.CURRENT_HP] + "/" + p.currentAttributes[PedinaAttribute.HP] + " atk " + p.currentAttributes[PedinaAttribute.ATTACK]
			+ string.Concat(p.currentStates.Keys.Select(k => " " + k));
	}

	// The board cell nearest to a point.
	static string Cell(Vector3 point)
	{
		WayPointScript wp = UnityEngine.Object.FindObjectsOfType<WayPointScript>().OrderBy(w => Vector3.Distance(w.transform.position, point)).First();
		return wp.coordinate.x + "," + wp.coordinate.y;
	}

	// The hand card nearest to a tap hint.
	static Card NearestCard(GameObject tap)
	{
		return HandCards().OrderBy(c => Vector3.Distance(c.transform.position, tap.transform.position)).FirstOrDefault();
	}

	// The player's cards in hand (a placed unit's card stays to use its special).
	static List<Card> HandCards()
	{
		return GameManager.Instance.leftSS.deck.slotManager.GetCarte().Where(c => c != null).ToList();
	}

	static bool Tap(string path, TextWriter output)
	{
		if (path.StartsWith("gui ") && GUI.drawn.Contains("button " + path.Substring(4))) { GUI.press = path.Substring(4); return true; }
		int n;
		List<Card> hand = GameManager.Instance != null && GameManager.Instance.leftSS != null ? HandCards() : new List<Card>();
		GameObject go = path.StartsWith("card ") && int.TryParse(path.Substring(5), out n) && n >= 1 && n <= hand.Count ? hand[n - 1].gameObject : Find(path, output);
		if (go == null) return false;
		IPointerClickHandler[] handlers = go.GetComponents<Component>().OfType<IPointerClickHandler>().ToArray();
		foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData(EventSystem.current));
		if (handlers.Length > 0) return true;
		go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A hand card's drag: pressed, carried over the cell's collider, released. A unit's drag: its drag handle's
	// begin, the unit entering the cell's collider, the end.
	static bool Drag(string card, string cell, TextWriter output)
	{
		int n = 0;
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.leftSS == null) { output.WriteLine("no match"); return false; }
		List<Card> hand = HandCards();
		WayPointScript from = card.Contains(",") ? CellAt(card) : null;
		PedinaCommon unit = from != null && from.checkCharacter() && from.getCharacter().side == Side.LEFT ? from.getCharacter() : null;
		// The finger takes a unit by its handle, the grabber.
		if (unit != null && !unit.transform.Cast<Transform>().Any(t => t.name.Contains("Grabber") && t.gameObject.activeSelf))
		{
			output.WriteLine("the unit at " + card + " has no handle to take");
			return false;
		}
		WayPointScript wp = CellAt(cell);
		if (unit == null && (!int.TryParse(card, out n) || n < 1 || n > hand.Count)) { output.WriteLine("no card or unit " + card); return false; }
		if (wp == null) { output.WriteLine("no cell " + cell); return false; }
		if (unit != null)
		{
			EventTrigger handle = unit.GetComponentInChildren<EventTrigger>();
			PedinaPosizionamento dragged = unit.GetComponentInChildren<PedinaPosizionamento>();
			handle.OnBeginDrag(new PointerEventData(EventSystem.current));
			dragged.SendMessage("OnTriggerEnter", wp.GetComponent<Collider>());
			handle.OnEndDrag(new PointerEventData(EventSystem.current));
			return true;
		}
		CardPositioning drag = hand[n - 1].GetComponent<CardPositioning>();
		if (drag == null) { output.WriteLine("card " + card + " does not drag"); return false; }
		hand[n - 1].gameObject.SendMessage("OnMouseDown");
		drag.Collision(wp.GetComponent<Collider>());
		hand[n - 1].gameObject.SendMessage("OnMouseUp");
		return true;
	}

	static WayPointScript CellAt(string cell)
	{
		string[] xy = cell.Split(',');
		int x, y;
		return xy.Length == 2 && int.TryParse(xy[0], out x) && int.TryParse(xy[1], out y) ? BoardManager.Instance.getWP(new Coordinate(x, y)) : null;
	}

	static bool Type(string path, string text, TextWriter output)
	{
		GameObject go = Find(path, output);
		InputField field = go != null ? go.GetComponent<InputField>() : null;
		if (go != null && field == null) output.WriteLine("no input field at " + path);
		if (field == null) return false;
		field.text = text;
		return true;
	}

	// Runs frames until for two seconds nothing has been logged and nothing has changed (the scene, the match's
	// phase and turn, the dialogue) and, in a match, the match waits for the player (its placement turn, a dialogue
	// or the result); at most ten minutes of stand-in time.
	public static void Settle()
	{
		int quiet = 0;
		string state = null;
		Application.LogCallback heard = (message, stack, type) => quiet = 0;
		Application.logMessageReceived += heard;
		int second = Mathf.CeilToInt(1f / EngineLoop.frameTime);
		EngineLoop.RunUntil(() =>
		{
			GameManager gm = GameManager.Instance;
			string now = SceneManager.GetActiveScene().name + (gm != null ? " " + gm.faseCorrente + " " + gm.turnoCorrente : "")
				+ (NotificationManager.Instance != null ? " " + NotificationManager.Instance.currentDialogue : "");
			if (now != state) quiet = 0;
			state = now;
			// Online the opponent's program plays at the clock's pace: so does this one.
			if (gm != null && gm.onlineMode) System.Threading.Thread.Sleep((int)(EngineLoop.frameTime * 1000));
			return quiet++ >= 2 * second && MatchWaitsForPlayer();
		}, second * 600);
		Application.logMessageReceived -= heard;
	}

	static bool MatchWaitsForPlayer()
	{
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.gameEnded) return true;
		if (NotificationManager.Instance != null && NotificationManager.Instance.currentDialogue != null) return true;
		// Online, the opponent plays meanwhile: two quiet seconds are enough.
		return gm.leftSS != null && (gm.faseCorrente == Fase.posizionamentoSx && !ManagerUI.Instance.touchBlocked || gm.onlineMode);
	}
}
