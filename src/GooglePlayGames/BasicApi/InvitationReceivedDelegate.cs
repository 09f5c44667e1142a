/*
 * Delegate for a received multiplayer invitation plus a flag telling whether to auto-accept it.
 */
namespace GooglePlayGames.BasicApi {
    public delegate void InvitationReceivedDelegate (
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
