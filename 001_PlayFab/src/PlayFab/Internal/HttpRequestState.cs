/*
 * Enum of four states for an internal PlayFab HTTP request.
 */
using PlayFab.PlayStreamModels;

namespace PlayFab.Internal
{
    public enum HttpRequestState { Sent, Received, Idle, Error }
}
