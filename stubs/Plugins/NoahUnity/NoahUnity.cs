// Stand-in for the Noah SDK (NoahUnity.Noah): connects to nothing, has no offer to show and gives no reward.
/// <summary>The Noah SDK's entry point.</summary>
public static class NoahUnity
{
	/// <summary>Noah ads and offer wall; shows nothing.</summary>
	public class Noah
	{
		public enum Orientation
		{
			Landscape,
		}

		private static Noah _instance;

		private Noah()
		{
		}

		public static Noah Instance => _instance ??= new Noah();

		public void Connect(string consumerKey, string secretKey, string actionId)
		{
		}

		public void SetGUID(string guid)
		{
		}

		public void Suspend()
		{
		}

		public void Resume()
		{
		}

		public void CloseBanner()
		{
		}

		/// <summary>Always false: there is no offer to show.</summary>
		public bool GetOfferFlag()
		{
			return false;
		}

		/// <summary>Shows nothing; no reward.</summary>
		public void Offer(string guid, Orientation orientation)
		{
		}
	}
}
