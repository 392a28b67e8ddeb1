/*
 * Holds tutorial progress and first in-app payment data, and converts it to and from JSON with
 * Unity's JsonUtility. FromJSON copies the parsed tutorial and payment fields into this same
 * instance and returns it, so version keeps the value the constructor set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class AnalyticsInfoWrapper
{
    public string version;
    public int tutorial; // tutorialstep;
    public bool finap; //first in app payment executed
    public decimal finapv; //first in app payment value

    public AnalyticsInfoWrapper()
    {
        this.version = "1.0";
        this.tutorial = 0;
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    public AnalyticsInfoWrapper FromJSON(string jsonString)
    {
        // An empty string leaves every field unchanged and returns this instance as it is.
        if (jsonString.Length == 0)
        {
            return this;
        }

        AnalyticsInfoWrapper jsonClass = JsonUtility.FromJson<AnalyticsInfoWrapper>(jsonString);
        this.tutorial = jsonClass.tutorial;
        this.finap = jsonClass.finap;
        this.finapv = jsonClass.finapv;

        return this;
    }

}
