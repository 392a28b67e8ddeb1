/*
 * Glyph that deals 3 explosion damage to a piece the first time that piece's id triggers it.
 */
using UnityEngine;


public class GlifoFulmine : Glyph
{
    public override void ApplyGlyphEffect(PedinaCommon pc)
    {
        base.ApplyGlyphEffect(pc);

        if (pedineCheHannoUsatoIlGlifo.Contains(pc.id))
            return;

        pedineCheHannoUsatoIlGlifo.Add(pc.id);

        pc.getExplosionDamage(3);
    }
}
