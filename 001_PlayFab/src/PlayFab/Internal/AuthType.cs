/*
 * Enum of four authentication kinds for internal PlayFab requests.
 */
namespace PlayFab.Internal
{
    public enum AuthType
    {
        None,
        PreLoginSession,
        LoginSession,
        DevSecretKey
    }
}
