/*
 * Builds a text outline in the editor out of stacked UI Shadow components, one ring of four
 * offsets per colour. Ticking updateOutline triggers one rebuild: Update clears the flag, deletes
 * every Shadow on the object and adds four new ones in outlineColor_01, plus four more in
 * outlineColor_02 when shadowType is Dounble.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextShadow : MonoBehaviour
{
    [HideInInspector]
    public Shadow[] shadowArray;

    public ShadowType shadowType;

    public bool updateOutline = true;

    public Color outlineColor_01 = Color.white;

    public Color outlineColor_02 = Color.white;

    void Update()
    {
        // Application.isEditor also holds in play mode inside the editor, so the rebuild can run
        // there, but never in a built player.
        if (!Application.isEditor)
        {
            return;
        }

        if (!updateOutline)
        {
            return;
        }

        // Cleared before rebuilding, so each tick of the box causes a single rebuild.
        updateOutline = false;


        // Removes all Shadow components on the object, including any added by hand.
        Shadow[] shadowAsset = GetComponents<Shadow>();

        foreach (Shadow item in shadowAsset)
        {
            DestroyImmediate(item);
        }

        if (shadowType == ShadowType.Single)
        {
            shadowArray = new Shadow[4];
        }
        else
        {
            shadowArray = new Shadow[8];
        }

        //set array values
        shadowArray[0] = gameObject.AddComponent<Shadow>();
        shadowArray[1] = gameObject.AddComponent<Shadow>();
        shadowArray[2] = gameObject.AddComponent<Shadow>();
        shadowArray[3] = gameObject.AddComponent<Shadow>();


        shadowArray[0].effectColor = outlineColor_01;
        // The four offsets are (0,-8), (0,4), (4,0) and (-4,0), so the downward shadow sits twice
        // as far as the others.
        shadowArray[0].effectDistance = new Vector2(0, -8);


        shadowArray[1].effectColor = outlineColor_01;
        shadowArray[1].effectDistance = new Vector2(0, 4);


        shadowArray[2].effectColor = outlineColor_01;
        shadowArray[2].effectDistance = new Vector2(4, 0);

        shadowArray[3].effectColor = outlineColor_01;
        shadowArray[3].effectDistance = new Vector2(-4, 0);

        if (shadowType == ShadowType.Dounble)
        {
            shadowArray[4] = gameObject.AddComponent<Shadow>();
            shadowArray[5] = gameObject.AddComponent<Shadow>();
            shadowArray[6] = gameObject.AddComponent<Shadow>();
            shadowArray[7] = gameObject.AddComponent<Shadow>();

            shadowArray[4].effectColor = outlineColor_02;
            shadowArray[4].effectDistance = new Vector2(0, -8);


            shadowArray[5].effectColor = outlineColor_02;
            shadowArray[5].effectDistance = new Vector2(0, 4);


            shadowArray[6].effectColor = outlineColor_02;
            shadowArray[6].effectDistance = new Vector2(4, 0);

            shadowArray[7].effectColor = outlineColor_02;
            shadowArray[7].effectDistance = new Vector2(-4, 0);
        }
    }

    public enum ShadowType
    {
        Single = 1,
        Dounble = 2,
    }
}
