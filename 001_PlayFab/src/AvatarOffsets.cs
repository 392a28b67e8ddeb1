/*
 * Serves per-Breed Vector4 values from a static table built once when the class is first used.
 * Callers read it only through GetInGameCoordinates, which returns a value for any Breed.
 */
using UnityEngine;
using System.Collections.Generic;

// utility per salvare le posizioni degli avatar in rapporto alla mappa in game
public class AvatarOffsets:MonoBehaviour {

    /// <summary>
    /// Breeds missing from this table and Breeds listed with all-zero entries both come back as
    /// Vector4.zero, so callers cannot tell the two apart.
    /// </summary>
    static Dictionary<Breed, Vector4> inGameAvatar = new Dictionary<Breed, Vector4>
    {
        { Breed.AYA, new Vector4(-18f,-24f,60,70f)},
        { Breed.BARON, new Vector4(0,0,0,0)},
        { Breed.BULLET, new Vector4(-8.2f,-24.4f,50f,73.8f)},
        { Breed.CODY, new Vector4(0,0,0,0)},
        { Breed.DAIPAN,new Vector4(4.1f,-14.4f,42.6f,63f) },
        { Breed.DARKELF, new Vector4(2.1f,-17.8f, 44f,64f)},
        { Breed.DENEB, new Vector4(6f,-12f, 60, 70)},
        { Breed.DENYA, new Vector4(-.6f,-28.45f, 63.1f, 79.6f)},
        { Breed.DOMINATORE, new Vector4(0,-17.1f, 50f, 73.7f)},
        { Breed.DRAGOON, new Vector4(-1.2f,-4.3f, 60f, 89f)},
        { Breed.FAMILIAR, new Vector4(1.6f,-2.9f, 23.6f, 35f)},
        { Breed.GOBLIN, new Vector4(1,-2.6f,28f, 42f)},
        { Breed.GOLEM, new Vector4(.8f,-9.3f,33.2f, 49.2f)},
        { Breed.KARROSH, new Vector4(0,0,0,0)},
        { Breed.MOLOK, new Vector4(1,-2.5f,30.2f,44.5f)},
        { Breed.ONI, new Vector4(2.4f,-5.2f,33.6f,49.5f)},
        { Breed.ONRYO, new Vector4(1.1f,2.3f,25f,37f)},
        { Breed.RAVEN,new Vector4(-1.4f,4.1f,29.2f,43.3f) },
        { Breed.SEEPIT, new Vector4(2.2f,-6.7f,42f,62f)},
        { Breed.SEISHIN, new Vector4(-4f,-15f,50f, 70f)},
        { Breed.WHISPER, new Vector4(0,0,20f,30f)}
    };

    // return coordinates
    public static Vector4 GetInGameCoordinates(Breed b) {

        // A Breed missing from the table yields Vector4.zero instead of a KeyNotFoundException.
        if (inGameAvatar.ContainsKey(b))
            return inGameAvatar[b];
        else
            return Vector4.zero;
    }
}
