/*
 * Like GlifoFuria, adds nothing to Glyph and inherits only its behaviour.
 */
using UnityEngine;


public class GlifoVelocita : Glyph
{

}
