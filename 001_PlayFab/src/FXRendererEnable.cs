/*
 * Turns the renderer on once the inherited delay has passed; by default it then removes this
 * component, so this happens only once.
 */
using UnityEngine;

public class FXRendererEnable : FXBase
{
    public bool destroyAfterEnable = true;

    private Renderer _renderer;

    // Use this for initialization
    private void Start ()
    {
        _renderer = GetComponent<Renderer>();
    }

    protected override void UpdateAfterDelay()
    {
        base.UpdateAfterDelay();

        _renderer.enabled = true;
        if(destroyAfterEnable)
            Destroy(this);
    }
}
