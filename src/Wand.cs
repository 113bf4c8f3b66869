using UnityEngine;

namespace Magic
{
	/// <summary>
	/// Opens the game's outside links: pages, the store's rating page and shares.
	/// </summary>
	public class Wand
	{
		public static void OpenGmg(string link)
		{
			Application.OpenURL(link);
		}

		public static void OpenRate(string link)
		{
			Application.OpenURL(link);
		}

		public static void OpenShare(string link)
		{
			Application.OpenURL(link);
		}
	}
}
