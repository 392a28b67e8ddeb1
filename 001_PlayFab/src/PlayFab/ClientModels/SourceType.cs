/*
 * Enum of five source kinds in the PlayFab client models.
 */
namespace PlayFab.ClientModels
{

    public enum SourceType
    {
        Admin,
        BackEnd,
        GameClient,
        GameServer,
        Partner
    }
}
