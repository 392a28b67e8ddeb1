/*
 * Maps each SummonerSpecial.Name value to the ability component assigned to the matching public
 * field.
 */
using UnityEngine;

public class SummonerSpecialUtility : MonoBehaviour
{

    public SummonerSpecialAbility cura;
    public SummonerSpecialAbility catastrofe;
    public SummonerSpecialAbility rabbia;
    public SummonerSpecialAbility veleno;
    public SummonerSpecialAbility areaShield;
    public SummonerSpecialAbility Abyss;

    public SummonerSpecialAbility GetSummonerSpecial(SummonerSpecial.Name e)
    {
        switch (e)
        {
            case SummonerSpecial.Name.CURA: return cura;
            case SummonerSpecial.Name.CATASTROFE: return catastrofe;
            case SummonerSpecial.Name.RABBIA: return rabbia;
            case SummonerSpecial.Name.VELENO: return veleno;
            case SummonerSpecial.Name.AREA_SHIELD: return areaShield;
            case SummonerSpecial.Name.ABYSS: return Abyss;
        }
        // Any name without a case here, and any unassigned field, gives null, so callers must
        // check the result before using it.
        return null;
    }

}
