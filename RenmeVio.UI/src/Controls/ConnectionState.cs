namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Whether the network is reachable, as shown by the login bar.
	/// </summary>
	public enum ConnectionState
	{
		Connected,
		Offline
	}
}
