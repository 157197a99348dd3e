/*
 * Keeps the current language in a static field that defaults to EN; Get returns the Japanese
 * string whenever current is not EN, and ToggleLanguage flips between the two.
 */
namespace Elona
{
	public class Lang
	{
		public static bool isJP
		{
			get
			{
				return Lang.current == Lang.ID.JP;
			}
		}

		public static string Get(string en, string jp)
		{
			if (Lang.current != Lang.ID.EN)
			{
				return jp;
			}
			return en;
		}

		public static void ToggleLanguage()
		{
			Lang.ID id;
			if (Lang.current != Lang.ID.EN)
			{
				id = Lang.ID.EN;
			}
			else
			{
				id = Lang.ID.JP;
			}
			Lang.current = id;
		}

		public static Lang.ID current;

		public enum ID
		{
			EN,
			JP
		}
	}
}
