using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// The round target that links are dropped on (the drop spot window, the first launch wizard).
	/// It only supplies a default style key; its look comes from the theme style keyed on DropSpot.
	/// </summary>
	public class DropSpot : Control
	{
		static DropSpot()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DropSpot), new FrameworkPropertyMetadata(typeof(DropSpot)));
		}
	}
}
