using System;

[System.Serializable]
public class TrainingInfoWrapper {
    public int cm; //training matches won: the current step
    public bool end; //true finished

    public TrainingInfoWrapper() {
        // New training data starts at the first step, not finished.
        cm = 0;
        end = false;
    }

    /// <summary>
    /// Gets the JSON string that represents the TrainingInfoWrapper
    /// </summary>
    /// <returns></returns>
    public string ToJSON() {
        return UnityEngine.JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Loads the TrainingInfoWrapper information from a JSON string
    /// </summary>
    /// <param name="jsonString">The JSON string that represents the TrainingInfoWrapper</param>
    /// <returns>The TrainingInfoWrapper representation of the JSON info</returns>
    public TrainingInfoWrapper FromJSON(string jsonString) {
        // Values are copied into this instance, which is returned so the call can be chained.
        TrainingInfoWrapper p = UnityEngine.JsonUtility.FromJson<TrainingInfoWrapper>(jsonString);

        this.cm = p.cm;
        this.end = p.end;
        
        return this;
    }
}
