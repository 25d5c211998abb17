namespace RenmeVio.ImportExport
{
	/// <summary>
	/// Represents event handler when shortcut is processed.
	/// </summary>
	public delegate void ImportShortcutEventHandler(ImportShortcutEventArgs e);
}
