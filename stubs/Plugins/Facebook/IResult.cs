// Stand-in for the Facebook SDK for Unity's IResult: the answer handed to a login callback.
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>Answer of a Facebook call.</summary>
	public interface IResult
	{
		/// <summary>The answer's fields (e.g. "user_id"); empty when nobody signed in.</summary>
		IDictionary<string, object> ResultDictionary { get; }
	}
}
