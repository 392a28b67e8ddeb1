/*
 * Counts the frames rendered in each roughly one-second interval and draws the last count as an
 * FPS label in the top-left corner.
 */
using UnityEngine;

public class FPSCartoon : MonoBehaviour
{
    float timeleft = 0;
    float fps = 0.0f;
    int frames = 0;
    readonly GUIStyle guiStyleHeader = new GUIStyle();
    void Awake()
    {
        guiStyleHeader.fontSize = 14;
        guiStyleHeader.normal.textColor = new Color(1, 1, 1);
    }
    void OnGUI()
    {
        GUI.Label(new Rect(0f, 0f, 30f, 30f), "FPS: " + (int)fps, guiStyleHeader);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        frames++;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0d)
        {
            // display current fps
            fps = frames;
            // timeleft starts at 0, so the first Update shows 1 and starts the first full
            // interval.
            timeleft = 1.0f;
            frames = 0;
        }
    }

}
