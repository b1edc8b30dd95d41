/*
 * Holds a token and its secret together as one pair.
 */
using UnityEngine;

namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }
	}
}
