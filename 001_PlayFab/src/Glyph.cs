/*
 * Base for board glyphs: when a collider with PedinaCommon enters the trigger, ApplyGlyphEffect
 * runs; subclasses add effects and record piece ids to apply them once per piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class Glyph : AbilityCommon
{
    public bool eternal = true;


    public List<int> pedineCheHannoUsatoIlGlifo;
    internal bool used;
    public Sprite unused;

    // Start is called before the first frame update
    void Start()
    {
        pedineCheHannoUsatoIlGlifo = new List<int>();
    }

    public virtual void ApplyGlyphEffect(PedinaCommon pc)
    {

        // A non-eternal glyph marks itself used and shows the unused sprite on its first trigger;
        // later calls return early.
        if (!eternal)
        {
            if (!used)
            {
                used = true;
                GetComponent<SpriteRenderer>().sprite = unused;
            }
            else
            {
                return;
            }
        }


    }

    public void OnTriggerEnter(Collider coll)
    {
        PedinaCommon pc = coll.GetComponent<PedinaCommon>();

        if (pc != null)
        {
            ApplyGlyphEffect(pc);
        }
    }


}
