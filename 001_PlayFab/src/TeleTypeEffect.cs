using System.Collections;
using UnityEngine;
using TMPro;

public class TeleTypeEffect : MonoBehaviour
{
    private TextMeshProUGUI m_textMeshPro;

    /// <summary>
    /// Runs as a coroutine; each pass shows one more character every 0.05 s and wraps back to zero.
    /// </summary>
    IEnumerator Start()
    {
        m_textMeshPro = gameObject.GetComponent<TextMeshProUGUI>();
        // The character count is read once at start; later text changes are not picked up. If the
        // mesh has not been generated yet the count can be 0.
        int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount; // Get # of Visible Character in text object
        int counter = 0;

        
        while (true)
        {
            // The modulo by count+1 gives 0..count, so a pass ends with all characters shown
            // before restarting from empty. With 5 characters the cycle is 0,1,2,3,4,5,0.
            int visibleCount = counter % (totalVisibleCharacters + 1);
            m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?
            
            // Once the last character has been revealed, wait 1.0 second and start revealing again.
            if (visibleCount >= totalVisibleCharacters)
            {   
                yield return new WaitForSeconds(1.0f);
            }

            counter += 1;

            yield return new WaitForSeconds(0.05f);
        }
    }
}
