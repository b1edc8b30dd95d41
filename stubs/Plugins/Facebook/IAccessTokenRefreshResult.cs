// Stand-in for the Facebook SDK for Unity's IAccessTokenRefreshResult: the answer to a token refresh.
namespace Facebook.Unity
{
	/// <summary>Answer of an access-token refresh.</summary>
	public interface IAccessTokenRefreshResult
	{
		/// <summary>The new token; null when there is none.</summary>
		string AccessToken { get; }
	}
}
