/*
 * Debug buttons instantiate itemPrefab and hand copies to the first GridLayout found, either one
 * at a time or seven in one batch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridTest : MonoBehaviour
{
	public GameObject itemPrefab;

    public void OnGUI()
    {
        if(GUI.Button(new Rect(Screen.width - 200, 200, 200, 32), "ADD"))
        {
            FindObjectOfType<GridLayout>().AddItem(Instantiate(itemPrefab).transform);
        }

        if (GUI.Button(new Rect(Screen.width - 200, 160, 200, 32), "ADD 7"))
        {
            List<Transform> ts = new List<Transform>();

            for (int i = 0; i < 7; i++)
            {
                ts.Add(Instantiate(itemPrefab).transform);
            }

            // The coroutine runs up to its first yield now, so the first item is active before
            // AddItems runs and the rest follow every 0.2 seconds.
            StartCoroutine(ActivateWithDelay(ts));
            FindObjectOfType<GridLayout>().AddItems(ts);
        }
    }

    IEnumerator ActivateWithDelay(List<Transform> ts)
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        foreach (Transform t in ts)
        {
            t.gameObject.SetActive(true);
            yield return wait;
        }
    }
}
