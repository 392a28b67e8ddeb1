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
//   show                 each active button by its path, each active text with its content; in a match the
//                        hand cards (number, name, mana cost) and the player's free cells
//   tap PATH             what a finger's tap sends: the pointer-click handlers (a Button's onClick), else
//                        OnMouseDown then OnMouseUpAsButton
//   drag CARD CELL       the hand card (its number in show) dragged onto the board cell "x,y"
//   type PATH TEXT       sets an input field's text
//   wait SECONDS         that much stand-in time passes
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
		else if (command == "show") { Show(output); return true; }
		else if (command == "tap" && words.Length >= 2) acted = Tap(line.Trim().Substring(3).Trim(), output);
		else if (command == "drag" && words.Length == 3) acted = Drag(words[1], words[2], output);
		else if (command == "type" && words.Length == 3) acted = Type(words[1], words[2], output);
		else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			EngineLoop.Run(Mathf.CeilToInt(seconds / EngineLoop.frameTime));
		else
		{
			output.WriteLine("commands: show, tap PATH, drag CARD CELL, type PATH TEXT, wait SECONDS, quit");
			return true;
		}
		if (acted) Settle();
		output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		return true;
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
			foreach (Component c in go.GetComponents<Component>())
			{
				string text = c is TMP_Text ? ((TMP_Text)c).text : c is Text ? ((Text)c).text : c is InputField ? ((InputField)c).text : null;
				if (!string.IsNullOrEmpty(text) && ((Behaviour)c).isActiveAndEnabled) output.WriteLine("text " + PathOf(go.transform) + ": " + text);
			}
		}
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.leftSS == null) return;
		List<Card> hand = HandCards();
		for (int i = 0; i < hand.Count; i++)
		{
			CardPedina unit = hand[i] as CardPedina;
			MagicCard magic = hand[i] as MagicCard;
			if (unit != null) output.WriteLine("card " + (i + 1) + ": " + unit.info.breed + " " + unit.info.element + ", mana " + unit.info.manaCost);
			else if (magic != null) output.WriteLine("card " + (i + 1) + ": magic " + magic.info.element);
		}
		output.WriteLine("mana " + gm.leftSS.GetMana() + ", phase " + gm.faseCorrente + ", turn " + gm.turnoCorrente);
		output.WriteLine("free cells: " + string.Join(" ", BoardManager.Instance.getStarter(Side.LEFT)
			.Where(w => w != null && !w.checkCharacter()).Select(w => w.coordinate.x + "," + w.coordinate.y)));
	}

	// The player's cards still in hand (a placed unit's card stays to use its special).
	static List<Card> HandCards()
	{
		return GameManager.Instance.leftSS.deck.slotManager.GetCarte().Where(c => c != null && !(c is CardPedina && ((CardPedina)c).pc != null)).ToList();
	}

	static bool Tap(string path, TextWriter output)
	{
		GameObject go = Find(path, output);
		if (go == null) return false;
		IPointerClickHandler[] handlers = go.GetComponents<Component>().OfType<IPointerClickHandler>().ToArray();
		foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData(EventSystem.current));
		if (handlers.Length > 0) return true;
		go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A hand card's drag: pressed, carried over the cell's collider, released.
	static bool Drag(string card, string cell, TextWriter output)
	{
		int n;
		string[] xy = cell.Split(',');
		int x = 0, y = 0;
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.leftSS == null) { output.WriteLine("no match"); return false; }
		List<Card> hand = HandCards();
		if (!int.TryParse(card, out n) || n < 1 || n > hand.Count) { output.WriteLine("no card " + card); return false; }
		WayPointScript wp = xy.Length == 2 && int.TryParse(xy[0], out x) && int.TryParse(xy[1], out y) ? BoardManager.Instance.getWP(new Coordinate(x, y)) : null;
		CardPositioning drag = hand[n - 1].GetComponent<CardPositioning>();
		if (wp == null || drag == null) { output.WriteLine(wp == null ? "no cell " + cell : "card " + card + " does not drag"); return false; }
		hand[n - 1].gameObject.SendMessage("OnMouseDown");
		drag.Collision(wp.GetComponent<Collider>());
		hand[n - 1].gameObject.SendMessage("OnMouseUp");
		return true;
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

	// Runs frames until nothing has been logged for a second and, in a match, the match waits for the player
	// (its placement turn, a dialogue or the result); at most ten minutes of stand-in time.
	public static void Settle()
	{
		int quiet = 0;
		Application.LogCallback heard = (message, stack, type) => quiet = 0;
		Application.logMessageReceived += heard;
		int second = Mathf.CeilToInt(1f / EngineLoop.frameTime);
		EngineLoop.RunUntil(() => quiet++ >= second && MatchWaitsForPlayer(), second * 600);
		Application.logMessageReceived -= heard;
	}

	static bool MatchWaitsForPlayer()
	{
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.gameEnded) return true;
		if (NotificationManager.Instance != null && NotificationManager.Instance.currentDialogue != null) return true;
		return gm.leftSS != null && gm.faseCorrente == Fase.posizionamentoSx && !ManagerUI.Instance.touchBlocked;
	}
}
