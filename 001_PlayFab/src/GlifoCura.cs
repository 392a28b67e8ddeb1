/*
 * Glyph that heals each piece by 3 the first time that piece's id triggers it.
 */
using UnityEngine;


public class GlifoCura : Glyph
{
    public override void ApplyGlyphEffect(PedinaCommon pc)
    {
        base.ApplyGlyphEffect(pc);

        if (pedineCheHannoUsatoIlGlifo.Contains(pc.id))
            return;

        pedineCheHannoUsatoIlGlifo.Add(pc.id);

        pc.beHealed(3);

    }
}
