using UnityEngine;

public class SecondCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        print("displays connected: " + Display.displays.Length);
        // Display.displays[0] is the primary, default display and is always ON, so start at index 1.
        // Check if a second display is available and activate it.
        if (Display.displays.Length > 1)
        {
            int w = Display.displays[1].systemWidth;
            // The height is set to a 16:9 ratio (0.5625 = 9/16) of the second display's width.
            int h = (int)(Display.displays[1].systemWidth * 0.5625f);

            Display.displays[1].Activate();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
