/*
 * Shows three test dialogues. Two seconds after Start, Test1 opens one and attaches an EVENT that
 * calls Test2, which attaches one that calls Test3.
 */
using UnityEngine;


public class TestNot : MonoBehaviour
{

    private void Start()
    {
        // Invoke finds Test1 by its name as a string, so renaming the method breaks this call
        // without a compile error.
        Invoke("Test1", 2f);
    }

    public void Test1()
    {
        NotificationManager.Instance.ShowDialogue("Testo di prova", Character.ALLEN_LAUGHING, Side.LEFT, true, false, false).AddEvent(new NotificationManager.EVENT(() => { Test2(); }));   
    }

    public void Test2()
    {
        NotificationManager.Instance.ShowDialogue("Ti rispondo", Character.ALLEN_TALKING, Side.RIGHT, true, false, false).AddEvent(new NotificationManager.EVENT(() => { Test3(); }));
    }

    public void Test3()
    {
        NotificationManager.Instance.ShowDialogue("Sopra la panca la capra panca, sotto la panca la capra crepa, e bon", Character.ALLEN_LAUGHING, Side.LEFT, true, false, false);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
