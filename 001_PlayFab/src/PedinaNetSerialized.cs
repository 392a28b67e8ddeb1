/*
 * Pairs a unit id with a second integer for network transfer.
 */
using System;

[Serializable]
public class PedinaNetSerialized
{
    public int id;
    public int l;

    public PedinaNetSerialized(int cId, int cl)
    {
        id = cId;
        l = cl;
    }
}
