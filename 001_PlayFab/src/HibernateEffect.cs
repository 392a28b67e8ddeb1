/*
 * Freezes a target visually. ApplyTo appends a copy of iceMaterial to each non-particle renderer
 * under the target. The fade steps drive that copy's _Fade value and toggle emission on this
 * effect's child particle systems. PushInPool strips the ice materials off again before the effect
 * returns to the pool. Initialize caches the particle systems and moves the effect into its START
 * state.
 */
using System.Linq;
using UnityEngine;

public class HibernateEffect : StateEffect
{
    public Material iceMaterial;        // Material para sinalizar efeito de gelo

    Renderer myRenderer;                // Renderizador
    Material iceMaterialInstance;       // Instância do material criada em tempo rodável

    private ParticleSystem[] particles; // Lista de partículas

    public override void Update()
    {
        _time += Time.deltaTime;
        base.Update();
    }

    #region "Regular Funcitons"
    protected override void Initialize()
    {
        base.Initialize();

        particles = gameObject.GetComponentsInChildren<ParticleSystem>();

        // Muda estado para começar
        ChangeState(EffectBase.EffectState.START);
    }

    public override void ApplyTo(GameObject gameObject)
    {
        base.ApplyTo(gameObject);

        // One instance is shared by all the target's renderers, so they all follow the single
        // _Fade value set during fading.
        iceMaterialInstance = new Material(iceMaterial);   // Instancia o material

        // Aplica efeito
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject.GetComponent<ParticleSystem>())
                continue; // ignora particulas

            // Renderer.materials returns per-renderer copies, and assigning the extended array
            // adds the ice layer as an extra material slot.
            var materials = renderers[i].materials.ToList();
            materials.Add(iceMaterialInstance);

            renderers[i].materials = materials.ToArray();
        }
    }

    public override IPoolable PushInPool()
    {
        // The effect is still a child of the target it was applied to.
        Renderer[] renderers = transform.parent.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject.GetComponent<ParticleSystem>())
                continue; // ignora particulas

            var materials = renderers[i].materials.ToList();

            Debug.Log(materials.Count + renderers[i].gameObject.name);

            // Loops over a copy because materials is modified inside the loop.
            foreach (Material mat in materials.ToList())
            {
                Debug.Log(mat.name);

                // Matches by name, not by reference, so any material whose name contains this text
                // is removed.
                if (mat.name.Contains("Hibernate_pgIce"))
                {
                    materials.Remove(mat);
                }
            }

            renderers[i].materials = materials.ToArray();
        }

        // After this the fade steps would dereference null until ApplyTo runs again.
        iceMaterialInstance = null;

        return base.PushInPool();
    }
    #endregion

    #region "Effect Update Functions" 

    protected override void Update_FADEIN()
    {
        base.Update_FADEIN();

        iceMaterialInstance.SetFloat("_Fade", fadeInEvalValue);

        // Emission is switched on in every fade-in frame and off in every fade-out frame.
        foreach (ParticleSystem ps in particles)
        {
            var emissor = ps.emission;
            emissor.enabled = true;
        }
    }

    protected override void Update_FADEOUT()
    {
        base.Update_FADEOUT();

        iceMaterialInstance.SetFloat("_Fade", fadeOutEvalValue);

        foreach (ParticleSystem ps in particles)
        {
            var emissor = ps.emission;
            emissor.enabled = false;
        }
    }

    #endregion
}
