/*
 * Wizard step that offers to import favorites or move on. It holds no state and only turns its two
 * button clicks into the direct routed events ImportFavorites and NextPage. The import and the
 * page change are left to the handlers the host attaches.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.Wizards
{
	/// <summary>
	/// Interaction logic for Page_FirstLaunch_StepImportFavorites.xaml
	/// </summary>
	public partial class Page_FirstLaunch_StepImportFavorites : Page
	{

		/// <summary>
		/// Direct routing means only handlers added to this page instance receive it; it does not
		/// bubble to the host.
		/// </summary>
		public static readonly RoutedEvent NextPageEvent =
			EventManager.RegisterRoutedEvent("NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepImportFavorites));

		public event RoutedEventHandler NextPage
		{
			add { AddHandler(NextPageEvent, value); }
			remove { RemoveHandler(NextPageEvent, value); }
		}

		public static readonly RoutedEvent ImportFavoritesEvent =
			EventManager.RegisterRoutedEvent("ImportFavorites", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepImportFavorites));
		
		public event RoutedEventHandler ImportFavorites
		{
			add { AddHandler(ImportFavoritesEvent, value); }
			remove { RemoveHandler(ImportFavoritesEvent, value); }
		}


		public Page_FirstLaunch_StepImportFavorites()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs(Page_FirstLaunch_StepImportFavorites.NextPageEvent);
			RaiseEvent(args);
		}

		/// <summary>
		/// Raises the event without importing anything itself; repeated clicks raise it once per
		/// click.
		/// </summary>
		private void Button_ImportFavorites_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs(Page_FirstLaunch_StepImportFavorites.ImportFavoritesEvent);
			RaiseEvent(args);
		}
	}
}
