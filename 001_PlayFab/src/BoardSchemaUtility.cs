/*
 * Loads board schemas through CSVReader and indexes them by id. Awake subscribes LoadBoardSchema
 * to the reader's event before requesting the load, so the result is caught even if it arrives at
 * once. Only a successful result fills schemas and sets isActive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ArabicSupport;
using UnityEngine.SceneManagement;
using TMPro;

public class BoardSchemaUtility : MonoBehaviour {

    public Dictionary<string, BoardSchema> schemas;

    List<BoardSchema> boardSchemas;
    bool activated = false;

    public bool isActive {
        get {
            return activated;
        }
    }

    // Use this for initialization

    void Awake() {
        InitBoardSchemaRoutine();
    }

    void InitBoardSchemaRoutine() {
        CSVReader.Instance.LoadSchemasListEvent += LoadBoardSchema;
        CSVReader.Instance.LoadSchemas(false);
    }

    void LoadBoardSchema(List<BoardSchema> boardSchemaList, bool fail) {
        if (fail) {
            
            Debug.LogError("BOARD SCHEMA UTILITY: Errore nella creazione di SCHEMI E GLIFI");
            return;
        }
        boardSchemas = boardSchemaList;

        schemas = new Dictionary<string, BoardSchema>();

        foreach (var schema in boardSchemas) {
            // Dictionary.Add throws on a repeated id, which ends the load before activated is set.
            schemas.Add(schema.id, schema);
        }

        activated = true;
    }

    /// <summary>
    /// schemas stays null until a successful load, so callers should check isActive before calling
    /// this.
    /// </summary>
    public BoardSchema GetSchema(string id) {
        if (schemas.ContainsKey(id))
            return schemas[id];
        else
            return null;
    }

    /// <summary>
    /// Maps trainingInfo.cm to a schema index, so cm 3 gives 4 and any unlisted value gives 0.
    /// </summary>
    public int GetTrainingSchema() {
        switch (MatchManager.Instance.trainingInfo.cm) {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 4;
            case 4:
                return 5;
            case 5:
                return 2;
            default:
                return 0;
        }
    }

}
