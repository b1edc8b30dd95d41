// Stand-in for the SocialWorker share plugin's SocialWorkerResult: how a post went.
namespace SWorker
{
	/// <summary>How a post went.</summary>
	public enum SocialWorkerResult
	{
		Success,
		NotAvailable,
		Error,
	}
}
