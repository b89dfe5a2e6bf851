/*
 * Declares callback signatures for buffer encryption, incoming multiplayer invitations and
 * turn-based matches, each taking a flag argument.
 */
namespace GooglePlayGames.BasicApi
{
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
