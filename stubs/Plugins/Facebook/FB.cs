// Stand-in for the Facebook SDK for Unity's FB: initialises at once; the user never signs in, so a login
// answers with an empty result and IsLoggedIn stays false; sharing shows nothing and logs the link.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>Facebook sign-in and sharing; nobody signs in.</summary>
	public static class FB
	{
		private static bool _is_initialized;

		public static bool IsInitialized => _is_initialized;

		/// <summary>Always false: the user did not sign in.</summary>
		public static bool IsLoggedIn => false;

		/// <summary>Marks the SDK initialised and calls onInitComplete.</summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			_is_initialized = true;
			onInitComplete?.Invoke();
		}

		/// <summary>Answers at once that the user did not sign in.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<IResult> callback)
		{
			callback?.Invoke(new EmptyResult());
		}

		public static void LogOut()
		{
		}

		/// <summary>Shares nothing; logs the link and answers with an empty result.</summary>
		public static void ShareLink(Uri contentUrl, string contentTitle, string contentDescription, Uri photoUrl, Action<IResult> callback)
		{
			UnityEngine.Debug.Log("FB.ShareLink (not shared): " + contentUrl);
			callback?.Invoke(new EmptyResult());
		}

		private sealed class EmptyResult : IResult
		{
			private readonly Dictionary<string, object> _result_dictionary = new Dictionary<string, object>();

			public IDictionary<string, object> ResultDictionary => _result_dictionary;
		}
	}
}
