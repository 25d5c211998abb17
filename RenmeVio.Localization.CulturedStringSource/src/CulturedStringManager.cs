using System.Globalization;

namespace RenmeVio.Localization
{
	/// <summary>
	/// Hands out the localized strings. Source is one shared instance, so code and XAML
	/// ({x:Static loc:CulturedStringManager.Source}) bind to the same object.
	/// </summary>
	public static class CulturedStringManager
	{
		private static readonly CulturedStrings _source = new CulturedStrings();

		public static CulturedStrings Source
		{
			get { return _source; }
		}

		/// <summary>
		/// Strings read after this call come in aCulture; null means the thread's UI culture.
		/// </summary>
		public static void SetCurrentCulture(CultureInfo aCulture)
		{
			CulturedStrings.Culture = aCulture;
		}
	}
}
