/*
 * Fades an obstacle's shield in and out by easing two float properties of ObstacleShieldMaterial
 * each frame. OnStart clones the shield and base renderers under this object and sets Active.
 * Update eases toward the on values while Active holds; once it is false, it eases toward the off
 * values until a threshold sets bOff, which halts work until Active returns.
 */
using UnityEngine;

public class obstacle : MonoBehaviour {

    public MeshRenderer ObstacleBase;
    public MeshRenderer ObstacleShield;
    public Material ObstacleShieldMaterial;
    public Material ObstacleBaseMaterial;

    public bool bMirrored;
    public bool Active;
    public float SpeedLerp;

    private bool bOff;

    public void OnStart()
    {
        if ((ObstacleShield) && ObstacleShieldMaterial)
        {
            // The field is replaced by the clone, so TurnOn and TurnOff later act on the copy
            // parented here, not on the referenced renderer.
            ObstacleShield = Instantiate(ObstacleShield);
            ObstacleShield.material = ObstacleShieldMaterial;
            ObstacleShield.transform.SetParent(transform);
            ObstacleShield.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            ObstacleShield.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

            if (bMirrored)
                ObstacleShield.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }

        if ((ObstacleBase) && ObstacleBaseMaterial)
        {
            ObstacleBase = Instantiate(ObstacleBase);
            ObstacleBase.material = ObstacleBaseMaterial;
            ObstacleBase.transform.SetParent(transform);
            ObstacleBase.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            ObstacleBase.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

            if (bMirrored)
                ObstacleBase.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }

        Active = true;
    }

    private void Update()
    {
        if (Active)
        {
            bOff = false;
            TurnOn();
        }
        else if (!bOff)
        {
            TurnOff();
        }
    }

    private void TurnOn()
    {
        if(!ObstacleShield.enabled)
            ObstacleShield.enabled = true;

        // Easing stops once either value is near its target, since Lerp only approaches -0.4 and
        // 20 and never lands on them; with SpeedLerp 1, a fader of 0.3 moves to 0.265 on the next
        // frame.
        if (ObstacleShieldMaterial.GetFloat("_FaderVertical") > -0.39 && ObstacleShieldMaterial.GetFloat("_Moltiplicatore") < 19)
        {
            ObstacleShieldMaterial.SetFloat("_FaderVertical", Mathf.Lerp(ObstacleShieldMaterial.GetFloat("_FaderVertical"), -0.4f, 0.05f * SpeedLerp));
            ObstacleShieldMaterial.SetFloat("_Moltiplicatore", Mathf.Lerp(ObstacleShieldMaterial.GetFloat("_Moltiplicatore"), 20.0f, 0.02f * SpeedLerp));
        }
    }

    private void TurnOff()
    {
            ObstacleShieldMaterial.SetFloat("_FaderVertical", Mathf.Lerp(ObstacleShieldMaterial.GetFloat("_FaderVertical"), 0.3f, 0.03f * SpeedLerp));
            ObstacleShieldMaterial.SetFloat("_Moltiplicatore", Mathf.Lerp(ObstacleShieldMaterial.GetFloat("_Moltiplicatore"), 0.0f, 0.05f * SpeedLerp));

            // The off state uses 0.25 and below 1 because the Lerp toward 0.3 and 0 never lands
            // exactly; a SpeedLerp of 0 gives t of 0, so bOff never sets.
            if (ObstacleShieldMaterial.GetFloat("_FaderVertical") >= 0.25 && ObstacleShieldMaterial.GetFloat("_Moltiplicatore") < 1.0f)
            {
                bOff = true;
                ObstacleShield.enabled = false;
            }
    }
}
