// Stand-in for the Tapjoy Unity SDK's TJPlacement: an ad placement that never has content to show.
namespace TapjoyUnity
{
	/// <summary>A named ad placement; never has content.</summary>
	public class TJPlacement
	{
		private readonly string _name;

		public TJPlacement(string name)
		{
			_name = name;
		}

		public string GetName()
		{
			return _name;
		}

		/// <summary>Always false: no ad content.</summary>
		public bool IsContentAvailable()
		{
			return false;
		}
	}
}
