/*
 * Names the summoner specials with fixed numbers; None is 0, the default of an unset value.
 */
using UnityEngine;
using SmartLocalization;
using System;

[System.Serializable]
public class SummonerSpecial
{
    public enum Name
    {
        None = 0,
        CURA = 1,
        CATASTROFE = 2,
        RABBIA = 3,
        VELENO = 4,
        AREA_SHIELD = 5,
        ABYSS = 6
    }
}
