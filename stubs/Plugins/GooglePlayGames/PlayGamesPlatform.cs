// Stand-in for the Google Play Games plugin's PlayGamesPlatform: the user never signs in, so authentication
// and achievement reports answer false, no achievements load, and the achievements UI shows nothing.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>Google Play Games sign-in and achievements; nobody signs in.</summary>
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly LocalUser _local_user = new LocalUser();

		private PlayGamesPlatform()
		{
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance => _instance ??= new PlayGamesPlatform();

		/// <summary>The signed-in user: never authenticated.</summary>
		public ILocalUser localUser => _local_user;

		public static void Activate()
		{
			_instance ??= new PlayGamesPlatform();
		}

		/// <summary>Answers false: the user did not sign in.</summary>
		public void Authenticate(Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		/// <summary>Answers with no achievements.</summary>
		public void LoadAchievements(Action<Achievement[]> callback)
		{
			callback?.Invoke(new Achievement[0]);
		}

		/// <summary>Reports nothing; answers false.</summary>
		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void SignOut()
		{
		}

		private sealed class LocalUser : ILocalUser
		{
			public bool authenticated => false;
			public string id => string.Empty;
			public string userName => string.Empty;

			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}
		}
	}
}
