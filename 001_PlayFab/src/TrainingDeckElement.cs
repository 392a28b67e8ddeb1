/*
 * Serializable deck holding a list of PedinaInfo that starts empty.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class TrainingDeckElement
{
    public List<PedinaInfo> pedineList;

    public TrainingDeckElement() {
        pedineList = new List<PedinaInfo>();
    }
}
