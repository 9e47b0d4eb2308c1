// Stand-in for Unity's UnityEngine.SocialPlatforms: the ISocialPlatform interface that PlayGamesPlatform implements.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { void ReportProgress(string achievementID, double progress, Action<bool> callback); }
}
