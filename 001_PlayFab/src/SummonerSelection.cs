/*
 * Drives the summoner selection screen. Each entry's name must carry the summoner id as its second
 * underscore-separated part. `Start` retries every 0.1 s until `DeckManager.Instance` exists, then
 * highlights the selected summoner and dims the others. `SelectSummoner` resets every 3D model to
 * Idle, triggers the chosen one's ready animation, stores the id in `DeckManager` and shows the
 * confirm button. `SelectPressed` loads `currentOptions`, or "Home_Scene" when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class SummonerInfoData
{
    public string id;
    public int xp;
    public string nome;
}

public class SummonerSelection : MonoBehaviour
{
    /// <summary>
    /// Must be in the same order as `summoners3d`, since both are walked with one shared index.
    /// </summary>
    public List<GameObject> summoners;
    public GameObject button;

    public List<Animator> summoners3d;


    // Start is called before the first frame update
    void Start()
    {
        if (DeckManager.Instance == null)
        {
            Invoke("Start", 0.1f);
            return;
        }

        int selectedId = DeckManager.Instance.GetSelectedSummoner().idSummoner;

        // The button shows for a saved summoner; a new player's default (saved as id 0) waits for a pick.
        button.SetActive(false);
        foreach (GameObject go in summoners)
        {
            // For an entry named "Summoner_3", the id read is "3".
            if (go.name.Split('_')[1] == selectedId.ToString())
            {
                Highlight(go);
                button.SetActive(SaveManager.Instance.LoadSummonerInfo().id == selectedId);
            }
            else
                Downlight(go);
        }
    }

    public void SelectSummoner(GameObject selected)
    {
        int i = 0;
        foreach (GameObject go in summoners)
        {
            summoners3d[i].Play("Idle");
            Downlight(go);
            i++;
        }

        i = 0;
        foreach (GameObject go in summoners)
        {
            if (go == selected)
            {
                summoners3d[i].SetTrigger("SpecialReady");
                Highlight(go);
                DeckManager.Instance.SelectSummoner(int.Parse(go.name.Split('_')[1]));
            }
            i++;

            
        }
        button.SetActive(true);
    }

    



    private void Highlight(GameObject go)
    {
        // Selected entries grow to 1.1 and turn grey. `Downlight` shrinks the others to 0.9 and
        // turns them black, both over 0.3 s.
        go.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f);
        go.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
    }

    private void Downlight(GameObject go)
    {
        go.transform.DOScale(new Vector3(0.9f,0.9f,0.9f), 0.3f);
        go.GetComponent<UnityEngine.UI.Image>().color = Color.black;
    }

    public void SelectPressed()
    {
        if (ScenesManager.Instance.currentOptions != string.Empty)
            ScenesManager.Instance.LoadlLevel(ScenesManager.Instance.currentOptions);
        else
            ScenesManager.Instance.LoadlLevel("Home_Scene");
    }

}
