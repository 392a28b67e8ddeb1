/*
 * Serializable record of integer and boolean fields; dp starts at -1.
 */
using UnityEngine;
using System;

[Serializable]
public class StoredArmyInfo
{
    public int id;
    public int num;
    public int dp = -1;
    public int lv = 0;
    public bool d = false;
    public bool nw = false;
}
