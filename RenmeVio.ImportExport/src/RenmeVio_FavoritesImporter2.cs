namespace RenmeVio.ImportExport
{
	/// <summary>
	/// Represents event handler when icon procedded.
	/// </summary>
	public delegate void ImportIconEventHandler(ImportIconEventArgs e);
}
