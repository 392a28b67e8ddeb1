using System;

[System.Serializable]
public class SettingsInfoWrapper {
    public bool fx;
    public bool music;
    public string language;
    public string push;
    public int quality;

    public SettingsInfoWrapper() {
        fx = true;
        music = true;
        language = string.Empty;
        quality = 0;
        push = string.Empty;

        //set quality
        quality = 1;
        // These overwrite the quality and push values set just above, so new settings start at
        // quality 1 with push enabled.
        push = "push-andorid-enabled";
    }

    /// <summary>
    /// Ottiene la stringa JSON che rappresenta l'oggetto
    /// </summary>
    /// <returns></returns>
    public string ToJSON() {
        return UnityEngine.JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Carica le informazioni contenute in una stringa JSON
    /// </summary>
    /// <param name="jsonString">Stringa JSON da utilizzare per il caricamento delle informazioni</param>
    /// <returns>La settings info caricate da JSON</returns>
    public SettingsInfoWrapper FromJSON(string jsonString) {
        // Values are copied into this instance so references held elsewhere see the loaded
        // settings; this is returned so the call can be chained.
        SettingsInfoWrapper settings = UnityEngine.JsonUtility.FromJson<SettingsInfoWrapper>(jsonString);
        this.fx = settings.fx;
        this.music = settings.music;
        this.language = settings.language;
        this.push = settings.push;
        this.quality = settings.quality;
        return this;
    }
}
