// Stand-in for the SocialWorker share plugin: no LINE app is here, so a post answers NotAvailable.
using System;

namespace SWorker
{
	/// <summary>Posts to social apps; none is available.</summary>
	public static class SocialWorker
	{
		/// <summary>Posts nothing; answers NotAvailable.</summary>
		public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
		{
			onResult?.Invoke(SocialWorkerResult.NotAvailable);
		}
	}
}
