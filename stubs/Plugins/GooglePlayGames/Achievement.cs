// Stand-in for an achievement loaded by the Google Play Games plugin (PlayGamesPlatform.LoadAchievements).
namespace GooglePlayGames.BasicApi
{
	/// <summary>A loaded achievement.</summary>
	public class Achievement
	{
		public string id { get; set; }
	}
}
