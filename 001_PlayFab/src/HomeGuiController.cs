using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

/// <summary>
/// The Home scene's GUI: the top user panel (currencies and trophies, which the rewards count up)
/// and the current arena, with its info panel (the arena and the trophies it spans).
/// </summary>
public class HomeGuiController : MonoBehaviour {

	public UserInfoPanelGUI userInfoPanel;

	[Header("Arena")]
	public TextMeshProUGUI textArena;
	public Image imageArena;
	public Sprite[] arenaSprites;

	[Header("Arena info")]
	public GameObject arenaInfoPanel;
	public TextMeshProUGUI textArenaInfoName;
	public TextMeshProUGUI textArenaInfoTrophies;
	public Image imageArenaInfo;

	void Start()
	{
		if (arenaInfoPanel != null)
		{
			arenaInfoPanel.SetActive(false);
		}
		SetCurrentArena();
	}

	/// <summary>
	/// Shows the arena of the current trophies.
	/// </summary>
	public void SetCurrentArena()
	{
		if (EconomyManager.Instance == null)
		{
			return;
		}
		int arena = EconomyManager.Instance.GetCurrentArena();
		if (textArena != null)
		{
			textArena.text = ArenaName(arena);
		}
		if (imageArena != null && ArenaSprite(arena) != null)
		{
			imageArena.sprite = ArenaSprite(arena);
		}
	}

	/// <summary>
	/// Opens the info panel of the current arena: its name and the trophies from which it starts up
	/// to the next arena (the last arena has no end).
	/// </summary>
	public void ButtonArenaInfoPressed()
	{
		if (EconomyManager.Instance == null || arenaInfoPanel == null)
		{
			return;
		}
		int arena = EconomyManager.Instance.GetCurrentArena();
		if (textArenaInfoName != null)
		{
			textArenaInfoName.text = ArenaName(arena);
		}
		if (textArenaInfoTrophies != null)
		{
			List<int> trophies = EconomyManager.Instance.arenaTrophies;
			int from = arena - 1 < trophies.Count ? trophies[arena - 1] : 0;
			if (arena < trophies.Count)
			{
				textArenaInfoTrophies.text = string.Format("{0} - {1}", from, trophies[arena] - 1);
			}
			else
			{
				textArenaInfoTrophies.text = string.Format("{0}+", from);
			}
		}
		if (imageArenaInfo != null && ArenaSprite(arena) != null)
		{
			imageArenaInfo.sprite = ArenaSprite(arena);
		}
		arenaInfoPanel.SetActive(true);
	}

	public void ButtonArenaInfoClosePressed()
	{
		if (arenaInfoPanel != null)
		{
			arenaInfoPanel.SetActive(false);
		}
	}

	private string ArenaName(int arena)
	{
		return string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("HOME_ARENA"), arena);
	}

	// Arenas are 1-based: arena 1 is sprite 0.
	private Sprite ArenaSprite(int arena)
	{
		if (arenaSprites == null || arena < 1 || arena > arenaSprites.Length)
		{
			return null;
		}
		return arenaSprites[arena - 1];
	}
}
