/*
 * Declares the platform operations the Play Games client relies on: building a platform
 * configuration from client settings, creating a token client, and fetching player stats or
 * setting popup gravity through a native API client pointer. It also declares a progress-reporting
 * delegate that takes a success callback.
 */
using System;

namespace GooglePlayGames {
    internal interface IClientImpl {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
