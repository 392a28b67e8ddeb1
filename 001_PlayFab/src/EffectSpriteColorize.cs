/*
 * Puts a colorize-shader material on this object's SpriteRenderer or UI Image and feeds the
 * inspector tint and alpha into it. OnEnable caches the Image and keeps a default sprite material
 * for later. It also installs a new colorize material. Update then builds and assigns a new one
 * every frame and, while ActiveChange is set, writes _Alpha and _ColorX. OnDisable hands the
 * default material back to the Image. When both components exist, the SpriteRenderer branch is
 * taken.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EffectSpriteColorize : MonoBehaviour
{
    [HideInInspector] public bool ActiveChange = true;
    /// <summary>
    /// Sent to the shader inverted, so 1 becomes _Alpha 0 and 0.25 becomes 0.75.
    /// </summary>
    [Range(0f, 1f)] public float _Alpha = 1f;
    public Color _Color = new Color(1f, 1f, 1f, 1f);

    private Material tempMaterial;
    private Material defaultMaterial;
    private Image CanvasImage;


    void Awake () 
	{
		if (gameObject.GetComponent<Image>() != null)
		{
			CanvasImage = gameObject.GetComponent<Image>(); 
		}
	}


    void Update()
    {
        // Picks up an Image that was added after Awake or OnEnable ran.
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        // The previous frame's material is destroyed before a new one replaces it, so instances do
        // not pile up.
        if (tempMaterial != null)
        {
            DestroyImmediate(tempMaterial);
        }

        tempMaterial = new Material(Shader.Find("Custom/Sprite/Colorize"));
        tempMaterial.hideFlags = HideFlags.None;

        if (gameObject.GetComponent<SpriteRenderer>() != null)
            GetComponent<Renderer>().sharedMaterial = tempMaterial;
        else if (gameObject.GetComponent<Image>() != null)
            CanvasImage.material = tempMaterial;

        if (ActiveChange)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // These writes go to the material assigned just above, so they are reapplied on
                // top of fresh shader defaults each frame.
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - _Alpha);
                GetComponent<Renderer>().sharedMaterial.SetColor("_ColorX", _Color);
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material.SetFloat("_Alpha", 1f - _Alpha);
                CanvasImage.material.SetColor("_ColorX", _Color);
            }
        }
    }

    void OnEnable()
    {
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        if (defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));
        }
        // Turns the per-frame property writes back on whenever the component is enabled.
        ActiveChange = true;
        tempMaterial = new Material(Shader.Find("Custom/Sprite/Colorize"));
        tempMaterial.hideFlags = HideFlags.None;

        if (gameObject.GetComponent<SpriteRenderer>() != null)
            GetComponent<Renderer>().sharedMaterial = tempMaterial;
        else if (gameObject.GetComponent<Image>() != null)
            CanvasImage.material = tempMaterial;
    }

    void OnDisable()
    {
        // Only the cached Image is reset to the default material, and only if one was found.
        if (CanvasImage != null)
            CanvasImage.material = defaultMaterial;
    }
}
