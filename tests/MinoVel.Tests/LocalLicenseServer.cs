using System;
using System.Net;
using System.Net.Sockets;
using LicenseServer;

namespace MinoVel.Tests
{
	/// <summary>
	/// The licensing server stand-in (stubs/LicenseServer), listening on a free loopback port for one test.
	/// </summary>
	internal sealed class LocalLicenseServer : IDisposable
	{
		private readonly HttpListener _listener;

		public LocalLicenseServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = string.Format("http://127.0.0.1:{0}/", port);
			_listener = LicenseServerHost.Start(Url);
		}

		public string Url { get; private set; }

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
