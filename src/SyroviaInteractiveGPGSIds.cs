/*
 * Exposes the leaderboard ID for the best-shooters board as a compile-time string constant.
 */
#pragma warning disable 109

using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public static class SyroviaInteractiveGPGSIds {
    public const string leaderboard_worlds_best_shooters = "YOUR_LEADERBOARD_ID";
}
