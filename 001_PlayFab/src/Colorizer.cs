using UnityEngine;

[ExecuteInEditMode]
public class Colorizer : MonoBehaviour
{
	public bool UseInstanceWhenNotEditorMode = true;

    public Color TintColor;

    private Color oldColor;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Recolors only when TintColor changes. oldColor starts at all-zero, so a fully
        // transparent black tint is never applied on the first frame.
        if(oldColor != TintColor)
            ChangeColor(this.gameObject, TintColor);
            
        oldColor = TintColor;
	}

    void ChangeColor(GameObject effect, Color color)
    {
        var renderers = effect.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in renderers)
        {
			Material material;
	        if (UseInstanceWhenNotEditorMode && Application.isPlaying) {
		        // material gives this renderer its own copy; sharedMaterial edits the asset for
		        // every user of it, and is what edit mode uses.
		        material = rend.material;
	        } else {
				material = rend.sharedMaterial;
	        }
						
            if (material == null) continue;
            if (!material.HasProperty("_TintColor")) continue;

            var col = material.GetColor("_TintColor");
            // Keeps each material's own alpha so fades set elsewhere are untouched.
            color.a = col.a;
            material.SetColor("_TintColor", color);
        }

        // Only the first Light found takes the tint.
        var light = effect.GetComponentInChildren<Light>();
        if (light != null)
            light.color = color;
    }
}
