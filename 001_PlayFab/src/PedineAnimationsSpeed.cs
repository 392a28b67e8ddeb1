/*
 * Holds a static lookup table that maps each Breed to a dictionary of float values keyed by
 * animation state name: Attack, Walk1 to Walk5, Idle, Special and Entrance. The field initializer
 * builds the table once, and callers index it first with a Breed and then with a state name. Each
 * of the seventeen breeds listed carries the same nine keys, so any of those names works for any
 * listed breed; a Breed left out of the table, or a key with different spelling or case, throws
 * KeyNotFoundException when read through the indexer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class has no instance members, only the static field, so it is used through
/// PedineAnimationsSpeed.dic without creating an instance. The field is public and not readonly and
/// the inner dictionaries are mutable, so any code can replace the table or change one entry at run
/// time, and every later reader sees that change. The bare 3 for Walk5 is an int literal that
/// converts implicitly to 3f.
/// </summary>
public class PedineAnimationsSpeed {

    /// <summary>
    /// Most entries repeat one row (Attack 2.1, Walk1 to Walk5 at 2.3, 2.5, 2.6, 2.7, 3, Idle 1.5,
    /// Special 2.5, Entrance 2.3), which AYA, BULLET, DOMINATORE and SEISHIN use unchanged; the
    /// others differ in a few keys, for example DARKELF with Attack 3.2, Idle 1 and Special 2.8,
    /// DENEB with Attack and Special both 1, and DAIPAN and ONI with Entrance 2. Walk values do not
    /// always rise: GOBLIN has Walk1 3 above Walk2 2.6, so code must not assume Walk1 is the
    /// smallest.
    /// </summary>
    public static Dictionary<Breed, Dictionary<string, float>> dic = new Dictionary<Breed, Dictionary<string, float>>()
    {
        {
            Breed.AYA, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.BULLET, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.DAIPAN, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2f}
            }
        },

        {
            Breed.DARKELF, new Dictionary<string, float>()
            {
                {"Attack" , 3.2f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1f},
                {"Special" , 2.8f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.DENEB, new Dictionary<string, float>()
            {
                {"Attack" , 1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 1f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.DOMINATORE, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.DRAGOON, new Dictionary<string, float>()
            {
                {"Attack" , 2.3f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.1f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.FAMILIAR, new Dictionary<string, float>()
            {
                {"Attack" , 1.5f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 1.8f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.GOBLIN, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 3},
                {"Walk2" , 2.6f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.8f},
                {"Entrance" , 2.5f}
            }
        },

        {
            Breed.GOLEM, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.1f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.MOLOK, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.1f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.ONI, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2f}
            }
        },

        {
            Breed.ONRYO, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.6f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 3.5f},
                {"Entrance" , 2.3f}
            }
        },
        
        {
            Breed.RAVEN, new Dictionary<string, float>()
            {
                {"Attack" , 1.7f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.3f},
                {"Entrance" , 2.3f}
            }
        },
        
        {
            Breed.SEEPIT, new Dictionary<string, float>()
            {
                {"Attack" , 1.75f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 1.3f},
                {"Entrance" , 2.3f}
            }
        },

        {
            Breed.SEISHIN, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2.5f},
                {"Entrance" , 2.3f}
            }
        },
        
        {
            Breed.WHISPER, new Dictionary<string, float>()
            {
                {"Attack" , 2.1f},
                {"Walk1" , 2.3f},
                {"Walk2" , 2.5f},
                {"Walk3" , 2.6f},
                {"Walk4" , 2.7f},
                {"Walk5" , 3},
                {"Idle" , 1.5f},
                {"Special" , 2f},
                {"Entrance" , 2.3f}
            }
        }
    };
}
