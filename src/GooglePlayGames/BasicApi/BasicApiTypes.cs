/*
 * Declares the shared Play Games option enums (data source, popup gravity, leaderboard scope,
 * start and time span, and video capture and quality) and the invitation delegate; every member
 * has an explicit value, so its integer stays fixed.
 */
namespace GooglePlayGames.BasicApi {
    public enum DataSource {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }

    public enum Gravity {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardCollection {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardStart {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    /// <summary>
    /// Unknown is -1 in the video enums, so it never collides with a valid value counted from zero.
    /// </summary>
    public enum VideoCaptureMode {
        Unknown = -1,
        File = 0,
        Stream = 1
    }

    public enum VideoCaptureOverlayState {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    public enum VideoQualityLevel {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
