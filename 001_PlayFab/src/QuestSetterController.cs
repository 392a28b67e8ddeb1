/*
 * Drives the quest editor. It switches between a menu and list and editor panels for matches,
 * quests and boss fights. Each editor reads its modify field in OnEnable, so every method here
 * sets that field before it activates the editor; null means a new element. Static helpers fill
 * dropdowns, the summoner, the drop and the wall grid for the panels. Integrity checks load the
 * quest, match and boss fight assets from Resources, log each problem to the console and report
 * the result as a notification.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using SmartLocalization;
using UnityEngine.UI;

public class QuestSetterController : MonoBehaviour
{

    public GameObject menu;

    public GetQuestMatchSetterGenerator getQuestMatchGenerator;
    public ElementQuestMatchSetterGenerator createQuestMatchGeneratorElement;
    public ElementQuestMatchSetterOrdeGenerator createQuestMatchGeneratorOrde;
	public ElementQuestMatchSetterNormalGenerator createQuestMatchGeneratorNormal;
    public ElementQuestNewMatchGenerator createNewMatch;

	

    public GetQuestSetterGenerator getQuestGenerator;
    public ElementQuestSetterGenerator createQuestGenerator;

    public GetBossFightGenerator getBossfightGenerator;
    public ElementBossfightSetterGenerator createBossfightGenerator;

    /// <summary>
    /// Enabling the controller always starts from the menu with the panels hidden.
    /// </summary>
    private void OnEnable()
    {
        BackToMenu();
    }

    /// <summary>
    /// Shows the menu and deactivates every panel the controller references.
    /// </summary>
    public void BackToMenu()
    {
        menu.gameObject.SetActive(true);
        getQuestMatchGenerator.gameObject.SetActive(false);
        createQuestMatchGeneratorOrde.gameObject.SetActive(false);
        createQuestMatchGeneratorNormal.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.gameObject.SetActive(false);
        getQuestGenerator.gameObject.SetActive(false);
        createQuestGenerator.gameObject.SetActive(false);
        getBossfightGenerator.gameObject.SetActive(false);
        createBossfightGenerator.gameObject.SetActive(false);
		createNewMatch.gameObject.SetActive(false);
    }

    #region Match
    /// <summary>
    /// Chooses the editor by the match's type; any other type opens nothing and leaves the list
    /// panel visible.
    /// </summary>
    public void SetQuestMatchToModify(QuestMatchElement questMatchElement)
    {
        if (questMatchElement.matchType == QuestMatchElement.Type.ELEMENT)
        {
            SetQuestMatchElementToModify(questMatchElement);
        }
        else if (questMatchElement.matchType == QuestMatchElement.Type.ORDE)
        {
            SetQuestMatchOrdeToModify(questMatchElement);
        }
        else if (questMatchElement.matchType == QuestMatchElement.Type.NORMAL)
        {
            SetQuestMatchNormalToModify(questMatchElement);
        }
    }
    
    /// <summary>
    /// Sets the field before activation, because the panel's OnEnable reads it.
    /// </summary>
    void SetQuestMatchElementToModify(QuestMatchElement questMatchElement)
    {
        getQuestMatchGenerator.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.modifyQuestMatchElement = questMatchElement;
        createQuestMatchGeneratorElement.gameObject.SetActive(true);
    }
    /// <summary>
    /// Opens the type chooser, whose Go button then calls one of the three CreateNew methods below.
    /// </summary>
    public void CrateNewQuestMatch()
    {
        getQuestMatchGenerator.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.modifyQuestMatchElement = null;
        createNewMatch.gameObject.SetActive(true);
    }
    /// <summary>
    /// Each CreateNew method hides the type chooser and opens its editor with a null modify field,
    /// so the editor shows empty fields.
    /// </summary>
    public void CreateNewQuestMatchElement()
    {
        createNewMatch.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.modifyQuestMatchElement = null;
        createQuestMatchGeneratorElement.gameObject.SetActive(true);
    }
    public void CreateNewQuestMatchOrde()
    {
        createNewMatch.gameObject.SetActive(false);
        createQuestMatchGeneratorOrde.modifyQuestMatchElement = null;
        createQuestMatchGeneratorOrde.gameObject.SetActive(true);
    }
    /// <summary>
    /// Same order as for the element editor: set the match first, then enable the panel.
    /// </summary>
    void SetQuestMatchOrdeToModify(QuestMatchElement questMatchElement)
    {
        getQuestMatchGenerator.gameObject.SetActive(false);
        createQuestMatchGeneratorOrde.modifyQuestMatchElement = questMatchElement;
        createQuestMatchGeneratorOrde.gameObject.SetActive(true);
    }

	public void CreateNewQuestMatchNormal()
    {
        createNewMatch.gameObject.SetActive(false);
        createQuestMatchGeneratorNormal.modifyQuestMatchElement = null;
        createQuestMatchGeneratorNormal.gameObject.SetActive(true);
    }
    void SetQuestMatchNormalToModify(QuestMatchElement questMatchElement)
    {
        getQuestMatchGenerator.gameObject.SetActive(false);
        createQuestMatchGeneratorNormal.modifyQuestMatchElement = questMatchElement;
        createQuestMatchGeneratorNormal.gameObject.SetActive(true);
    }

	/// <summary>
	/// Hides the editors and clears all three modify fields, so no editor keeps the last edited
	/// match, then shows the match list.
	/// </summary>
	public void GoToMatchSelection()
    {
        menu.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.gameObject.SetActive(false);
        createQuestMatchGeneratorOrde.gameObject.SetActive(false);
        createQuestMatchGeneratorNormal.gameObject.SetActive(false);
        createQuestMatchGeneratorElement.modifyQuestMatchElement = null;
        createQuestMatchGeneratorOrde.modifyQuestMatchElement = null;
        createQuestMatchGeneratorNormal.modifyQuestMatchElement = null;
        createNewMatch.gameObject.SetActive(false);
        getQuestMatchGenerator.gameObject.SetActive(true);
    }
    #endregion

    #region Quest
    /// <summary>
    /// The quest list panel calls this with the chosen quest; the editor is enabled only after its
    /// field is set.
    /// </summary>
    public void SetQuestToModify(QuestElement questElement)
    {
        getQuestGenerator.gameObject.SetActive(false);
        createQuestGenerator.modifyQuestElement = questElement;
        createQuestGenerator.gameObject.SetActive(true);
    }
    /// <summary>
    /// A null modify field makes the quest editor show empty fields.
    /// </summary>
    public void CreateNewQuest()
    {
        getQuestGenerator.gameObject.SetActive(false);
        createQuestGenerator.modifyQuestElement = null;
        createQuestGenerator.gameObject.SetActive(true);
    }
    public void GoToQuestSelection()
    {
        menu.gameObject.SetActive(false);
        createQuestGenerator.gameObject.SetActive(false);
        getQuestGenerator.gameObject.SetActive(true);
    }
    #endregion



    #region Bossfight
    public void GoToBossFightSelection()
    {
        menu.gameObject.SetActive(false);
        createBossfightGenerator.gameObject.SetActive(false);
        getBossfightGenerator.gameObject.SetActive(true);
    }
    /// <summary>
    /// A null modify field makes the boss fight editor start a new boss fight.
    /// </summary>
    public void CreateNewBossFight()
    {
        getBossfightGenerator.gameObject.SetActive(false);
        createBossfightGenerator.modifyBossFightElement = null;
        createBossfightGenerator.gameObject.SetActive(true);
    }
    /// <summary>
    /// Called from the boss fight list with the chosen element.
    /// </summary>
    public void SetBossfightToModify(QuestBossFightElement bossfightElement)
    {
        getBossfightGenerator.gameObject.SetActive(false);
        createBossfightGenerator.modifyBossFightElement = bossfightElement;
        createBossfightGenerator.gameObject.SetActive(true);
    }
    #endregion

    #region VARIE

    /// <summary>
    /// The panels show a value as the option of its dropdown that reads as it; a value not among the
    /// options (null for a new element) shows the first.
    /// </summary>
    public static void SetDropdown(Dropdown dropdown, IEnumerable<string> options, object value)
    {
        dropdown.ClearOptions();
        dropdown.AddOptions(options.ToList());
        SelectOption(dropdown, value);
    }
    /// <summary>
    /// Options are compared by text, so an enum value matches its name and a number its digits;
    /// with options "1" to "6", value 4 selects index 3. FindIndex gives -1 when nothing matches,
    /// and Math.Max raises that to 0.
    /// </summary>
    public static void SelectOption(Dropdown dropdown, object value)
    {
        dropdown.value = Math.Max(0, dropdown.options.FindIndex(o => o.text == Convert.ToString(value)));
    }
    // One option for each value of the enum.
    public static IEnumerable<string> Options<T>()
    {
        // Enum names that share a number collapse into one option through Distinct.
        return Enum.GetValues(typeof(T)).Cast<T>().Distinct().Select(v => v.ToString());
    }

    /// <summary>
    /// The enemy summoner of a deck (levels 1 to 6, as the deck rows list them) and a drop's money; empty
    /// for a new element.
    /// </summary>
    public static void ShowSummoner(QuestMatchDeck deck, Dropdown summonerId, Dropdown summonerLevel)
    {
        // Summoners are sorted by id, so the id dropdown lists them in id order.
        List<SummonerElement> summoners = Resources.LoadAll(DeckManager.summonersPath, typeof(SummonerElement)).Cast<SummonerElement>().OrderBy(s => s.idSummoner).ToList();
        SetDropdown(summonerId, summoners.Select(s => s.idSummoner.ToString()), deck != null ? (object)deck.idSummoner : null);
        // Panels without a level dropdown pass null and skip it; a deck with levelSummoner 4
        // selects the option "4" at index 3.
        if (summonerLevel != null) SetDropdown(summonerLevel, Enumerable.Range(1, 6).Select(l => l.ToString()), deck != null ? (object)deck.levelSummoner : null);
    }
    /// <summary>
    /// A null drop, as for a new element, leaves both money fields empty.
    /// </summary>
    public static void ShowDrop(Drop drop, InputField softMoney, InputField hardMoney)
    {
        softMoney.text = drop != null ? drop.droppedSoftMoney.ToString() : "";
        hardMoney.text = drop != null ? drop.droppedHardMoney.ToString() : "";
    }

    /// <summary>
    /// The board's 4 by 8 cells as toggles named "x_y", as the horde rows name theirs; a wall's cell is on.
    /// </summary>
    public static void SetWalls(Transform grid, GameObject wallTogglePrefab, QuestWallSchema walls)
    {
        // The old cells stay in the grid until the end of the frame, so the loop destroys each
        // one.
        foreach (Transform cell in grid) Destroy(cell.gameObject);
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 8; y++)
            {
                GameObject cell = Instantiate(wallTogglePrefab, grid);
                // Example: x 2 and y 5 give the name "2_5"; 32 toggles are created, x by x.
                cell.name = x + "_" + y;
                cell.SetActive(true);
                // A cell is on only when some wall coordinate equals its x and y; null walls or
                // coordinates leave every cell off.
                cell.GetComponent<Toggle>().isOn = walls != null && walls.coordinate != null && walls.coordinate.Any(c => c.x == x && c.y == y);
            }
    }

    /// <summary>
    /// Runs the three asset checks in order and stops at the first that fails, so later groups are
    /// not checked in that run; only a full pass shows the green message.
    /// </summary>
    public void CheckIntegrity()
    {
        if (!CheckQuestsIntegrity())
        {
            Debug.LogError("Errore negli assett delle Quest");
            NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
        }
        else if (!CheckMatchesIntegrity())
        {
            Debug.LogError("Errore negli assett dei match delle Quest");
            NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
        }
        else if (!CheckBossfightIntegrity())
        {
            Debug.LogError("Errore negli assett delle Boss Fight");
            NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
        }
        else
        {
            NotificationManager.Instance.ShowMessageWithAnimation("Nessun errore riscontrato", Color.green);
        }
    }

    /// <summary>
    /// A quest fails when it has no match ids or no image; an empty asset folder passes.
    /// </summary>
    public bool CheckQuestsIntegrity()
    {
        List<QuestElement> questList = Resources.LoadAll("Quests", typeof(QuestElement)).Cast<QuestElement>().ToList();
        bool error = false;
        foreach (QuestElement quest in questList)
        {
            if (quest.listOfMatchId == null || quest.listOfMatchId.Count == 0)
            {
                Debug.LogError(String.Format("Quest id {0} ha un valore null o non pertinente nel parametro 'listOfMatchId' ", quest.idQuest));
                error = true;
            }
            if (quest.questImage == null)
            {
                Debug.LogError(String.Format("Quest id {0} ha un valore null nel parametro 'questImage' ", quest.idQuest));
                error = true;
            }
            // error is never reset, so the loop stops at the first quest with a problem and
            // returns false.
            if (error)
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
                break;
            }
            else
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Nessun errore riscontrato", Color.green);
            }
        }
        return !error;
    }
    /// <summary>
    /// A match fails on missing walls or deck, on a missing drop for ELEMENT or missing dropOrde
    /// for ORDE, on a pedina with id or level 0, on an ORDE pedina with ordataNum 0, or when a
    /// quest after the first also uses its id.
    /// </summary>
    public bool CheckMatchesIntegrity()
    {
        List<QuestMatchElement> matchList = Resources.LoadAll("QuestMatch", typeof(QuestMatchElement)).Cast<QuestMatchElement>().ToList();
        bool error = false;
        foreach (QuestMatchElement match in matchList)
        {
            if (match.walls == null)
            {
                Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'walls' ", match.idMatch));
                error = true;
            }
            if (match.deck == null)
            {
                Debug.LogError(String.Format("Match id {0} ha un valore null nel paramtero 'deck' ", match.idMatch));
                error = true;
            }
            if (match.matchType == QuestMatchElement.Type.ELEMENT)
            {
                if (match.drop == null)
                {

                    Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'drop' ", match.idMatch));
                    error = true;
                }
            }
            if (match.matchType == QuestMatchElement.Type.ORDE)
            {
                if (match.dropOrde == null)
                {
                    Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'dropOrde' ", match.idMatch));
                    error = true;
                }
            }
            if (match.matchType == QuestMatchElement.Type.ELEMENT && match.deck != null)
            {
                foreach (QuestMatchPedina pedina in match.deck.pedine)
                {
                    if (pedina.id == 0)
                    {
                        Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'nelle pedine' ", match.idMatch));
                        error = true;
                        // A pedina with id 0 is logged once and its other values are not checked.
                        continue;
                    }
                    if (pedina.level == 0)
                    {
                        Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'nelle pedine' ", match.idMatch));
                        error = true;
                    }
                }
            }
            if (match.matchType == QuestMatchElement.Type.ORDE && match.deck != null)
            {
                foreach (QuestMatchPedina pedina in match.deck.pedine)
                {
                    if (pedina.id == 0)
                    {
                        Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'nelle pedine' ", match.idMatch));
                        error = true;
                        continue;
                    }
                    if (pedina.level == 0)
                    {
                        Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'nelle pedine' ", match.idMatch));
                        error = true;
                    }
                    else if (pedina.ordataNum == 0)
                    {
                        Debug.LogError(String.Format("Match id {0} ha un valore null nel parametro 'nelle pedine' ", match.idMatch));
                        error = true;
                    }
                }
            }
            // Combines with OR, so a duplicate use fails the match even when its own fields are
            // valid.
            error |= CheckPerfectIntegrity(match.idMatch);

            // The loop stops at the first failing match, so later matches are not checked in that
            // run.
            if (error)
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);

                break;
            }
            else
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Nessun errore riscontrato", Color.green);
            }
        }
        return !error;
    }
    /// <summary>
    /// A match belongs to one quest: each use of its id after the first is an error.
    /// </summary>
    bool CheckPerfectIntegrity(int idMatch)
    {
        bool error = false;
        // found becomes true at the first quest that lists the id and stays true across quests.
        // Example: id 5 in quests 1 and 3 logs an error at quest 3, and the id listed twice in one
        // quest fails the same way.
        bool found = false;
        // The quest assets are loaded again for each match checked.
        List<QuestElement> questList = Resources.LoadAll("Quests", typeof(QuestElement)).Cast<QuestElement>().ToList();
        foreach (QuestElement quest in questList)
        {
            foreach (int idInMatchQuest in quest.listOfMatchId)
            {
                if (idInMatchQuest == idMatch && found)
                {
                    error = true;
                    Debug.LogError("Trovato un match con ID " + idMatch + " nella quest " + quest.idQuest);
                }
                found |= idInMatchQuest == idMatch;

            }
        }
        return error;
    }
    /// <summary>
    /// Loads every QuestBossFightElement under Resources/BossFight. BossFightName.none counts as
    /// an unset name.
    /// </summary>
    public bool CheckBossfightIntegrity()
    {
        List<QuestBossFightElement> bossList = Resources.LoadAll("BossFight", typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().ToList();
        bool error = false;
        foreach (QuestBossFightElement boss in bossList)
        {
            // none marks a boss fight without a name.
            if (boss.bossFightName == DropBossfightQuest.BossFightName.none)
            {
                Debug.LogError(String.Format("Boss Fight di {0} ha un valore null nel parametro 'bossFightName' ", boss.idMatch));
                error = true;
            }
            if (boss.deck == null)
            {
                Debug.LogError(String.Format("Boss Fight id {0} ha un valore null nel paramtero 'deck' ", boss.idMatch));
                error = true;
            }
            if (boss.drop == null)
            {
                Debug.LogError(String.Format("Match id {0} ha un valore null nel paramtero 'drop' ", boss.idMatch));
                error = true;
            }


            // As in the other checks, the first boss fight with an error ends the loop and the
            // check returns false.
            if (error)
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);

                break;
            }
            else
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Nessun errore riscontrato", Color.green);
            }
        }
        return !error;
    }

    /// <summary>
    /// Checks that every match has localization keys "MATCH_DESC_" and "MATCH_TITLE_" plus its id,
    /// and every boss fight has "BOSS_FIGHT_DESC_" and "BOSS_FIGHT_" plus its id. A null text is
    /// logged as an error for a missing key, and an empty text only as a warning. The method
    /// returns at the first element with an error, so the green message appears only when both
    /// loops pass.
    /// </summary>
    public void CheckStringIntegrity()
    {
        List<QuestMatchElement> matchList = Resources.LoadAll("QuestMatch", typeof(QuestMatchElement)).Cast<QuestMatchElement>().ToList();
        bool error = false;
        foreach (QuestMatchElement match in matchList)
        {
            // Example: match id 7 looks up "MATCH_DESC_7".
            string text = LanguageManager.Instance.GetTextValue("MATCH_DESC_" + match.idMatch);
            if (text == null)
            {
                Debug.LogError("Il match con id " + match.idMatch + " non ha la chiave per la localizzazione");
                error = true;
            }
            else if (text.Length <= 0)
            {
                Debug.LogWarning("Il match con id " + match.idMatch + " non ha testo per la localizzazione");
            }
            text = LanguageManager.Instance.GetTextValue("MATCH_TITLE_" + match.idMatch);
            if (text == null)
            {
                Debug.LogError("Il match con id " + match.idMatch + " non ha la chiave per la localizzazione");
                error = true;
            }
            else if (text.Length <= 0)
            {
                Debug.LogWarning("Il match con id " + match.idMatch + " non ha testo per la localizzazione");
            }
            // Warnings alone do not stop the check.
            if (error)
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
                return;
            }
        }
        List<QuestBossFightElement> bossList = Resources.LoadAll("BossFight", typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().ToList();
        error = false;
        foreach (QuestBossFightElement bossFight in bossList)
        {
            string text = LanguageManager.Instance.GetTextValue("BOSS_FIGHT_DESC_" + bossFight.idMatch);
            if (text == null)
            {
                Debug.LogError("La Boss fight con id " + bossFight.idMatch + " non ha la chiave per la localizzazione");
                error = true;
            }
            else if (text.Length <= 0)
            {
                Debug.LogWarning("La Boss fight con id " + bossFight.idMatch + " non ha testo per la localizzazione");
            }
            text = LanguageManager.Instance.GetTextValue("BOSS_FIGHT_" + bossFight.idMatch);
            if (text == null)
            {
                Debug.LogError("La Bossfight con id " + bossFight.idMatch + " non ha la chiave per la localizzazione");
                error = true;
            }
            else if (text.Length <= 0)
            {
                Debug.LogWarning("La Bossfight con id " + bossFight.idMatch + " non ha testo per la localizzazione");
            }
            if (error)
            {
                NotificationManager.Instance.ShowMessageWithAnimation("Riscontrati Errori guarda la console ", Color.red);
                return;
            }
        }
        NotificationManager.Instance.ShowMessageWithAnimation("Nessun errore riscontrato", Color.green);
    }
    #endregion
}
