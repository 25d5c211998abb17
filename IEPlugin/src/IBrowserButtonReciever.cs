/*
 * Contract that a remote receiver exposes to accept a URL and title.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

public interface IBrowserButtonReciever
{
	String RecieveUrl(String url, String title);
}
