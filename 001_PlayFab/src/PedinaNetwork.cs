/*
 * Serializable plain data record of integer and boolean fields that has no behaviour of its own.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System;
using Photon;

[Serializable]
public class PedinaNetwork
{
    public int n;
    public int cId = 0;
    public int a = 0;
    public int d = 0;
    public int x = 0;
    public int y = 0;    
    public bool s = false;
    public int id = 0;
    public int l = 0;
}
