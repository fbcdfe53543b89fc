using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Match delegate, called with a turn based match and whether
    /// it should be launched automatically.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match,
                                        bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Invitation received delegate.  Note that if the inviation
    /// was received in response to a notification, the wrapper
    /// will request the invite be accepted without calling the delegate.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation,
                                                     bool shouldAutoAccept);
}
