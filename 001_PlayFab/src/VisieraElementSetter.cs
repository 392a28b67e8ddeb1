using UnityEngine;

/// <summary>
/// Setta il materiale della visiera sul componente Mesh dell'oggetto figlio in base all'elemento
/// </summary>
public class VisieraElementSetter : MonoBehaviour {
    void Start() {
        SetElement();
    }

    /// <summary>
    /// Setta il materiale della visiera
    /// </summary>
    public void SetElement() {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        PedinaCommon parent = GetComponentInParent<PedinaCommon>();

        // If either component is missing, nothing is coloured; a warning is logged and the method
        // returns.
        if(mr == null || parent == null ) {
            Debug.LogWarning("Mesh non trovata");
            return;
        }

        ElementGradient gr = GameUtility.color.GetElementGradient(parent.info.element);

        // mr.material gives this renderer its own material, so other visors keep their colours.
        mr.material.SetColor("_ColorHigh", gr.high);
        mr.material.SetColor("_ColorMid", gr.mid);
        mr.material.SetColor("_ColorLow", gr.low);

        // Only evolution 2 also sets the extra shader colour to white.
        if(parent.info.evo == 2) {
            mr.material.SetColor("_CravattinoCol", Color.white);
        }
    }
}
