// Stand-in for the Google Play Games plugin: PlayGamesPlatform. No sign-in or achievement service is reached;
// every report calls back false.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
	}
}
