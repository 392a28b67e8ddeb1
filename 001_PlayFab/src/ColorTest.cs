/*
 * In edit mode as well as play mode, ticking update recolors every SkinnedMeshRenderer whose
 * material exposes _ColorHigh. It uses the element's high, mid and low gradient colors, with their
 * saturation scaled by sat.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class ColorTest : MonoBehaviour
{
    public bool update;
    public Element element;

    public float sat = 0.5f;
    private void Update()
    {
        if (update)
        {
            // Cleared at once, so each tick of the box runs the recolor only once.
            update = false;

            List<SkinnedMeshRenderer> smr = FindObjectsOfType<SkinnedMeshRenderer>().ToList();
            ElementGradient grad = ColorUtility.instance.GetElementGradient(element);

            float h, s, v;
            Color.RGBToHSV(grad.high, out h, out s, out v);
            // Only saturation is scaled; hue and value are kept. For example, sat 0.5 turns s 0.8
            // into 0.4.
            s *= sat;
            Color high = Color.HSVToRGB(h, s, v);
            Color.RGBToHSV(grad.mid, out h, out s, out v);
            s *= sat;
            Color mid = Color.HSVToRGB(h, s, v);
            Color.RGBToHSV(grad.low, out h, out s, out v);
            s *= sat;
            Color low = Color.HSVToRGB(h, s, v);

            foreach (SkinnedMeshRenderer sm in smr)
            {
                // Renderers whose shader lacks this property are left untouched.
                if (!sm.material.HasProperty("_ColorHigh"))
                    continue;

                sm.material.SetColor("_ColorHigh", high);
                sm.material.SetColor("_ColorMid", mid);
                sm.material.SetColor("_ColorLow", low);
            }
        }
    }
}
