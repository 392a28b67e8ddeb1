/*
 * Empty base type for PlayFab requests, and a base result that carries its request and any custom
 * data.
 */
using PlayFab.Json;
using PlayFab.Internal;

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon { }
    public class PlayFabResultCommon
    {
        public PlayFabRequestCommon Request;
        public object CustomData;
    }
}
