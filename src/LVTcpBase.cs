/*
 * Reads the port from a URI; a malformed string throws UriFormatException.
 */
using System;

namespace RaltaLia.Net
{
	public class LVTcpBase
	{
		public static int ParseURIPort(string uri)
		{
			return new Uri(uri).Port;
		}
	}
}
