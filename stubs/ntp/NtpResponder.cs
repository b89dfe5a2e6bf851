// Stand-in for the public NTP time servers that NTime asks: a small NTP responder on a loopback
// address, UDP port 123, that answers each 48-byte request with this machine's clock (NTP format:
// seconds and fraction since 1900, big-endian, in the transmit timestamp).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpResponder : IDisposable
{
	static readonly DateTime epoch = new DateTime (1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	readonly UdpClient udp;
	readonly Thread thread;

	public NtpResponder (IPAddress address)
	{
		udp = new UdpClient (new IPEndPoint (address, 123));
		thread = new Thread (Serve) { IsBackground = true };
		thread.Start ();
	}

	public static byte[] Answer (byte[] request, DateTime utcNow)
	{
		byte[] reply = new byte[48];
		reply [0] = 0x24; // no leap warning, version 4, server
		reply [1] = 1; // stratum: a primary clock
		Array.Copy (request, 40, reply, 24, 8); // the client's transmit time, as originate time
		TimeSpan since = utcNow - epoch;
		ulong seconds = (ulong)since.TotalSeconds;
		ulong fraction = (ulong)((since.Ticks % TimeSpan.TicksPerSecond) * 0x100000000L / TimeSpan.TicksPerSecond);
		for (int offset = 32; offset <= 40; offset += 8) // receive and transmit time
			for (int i = 0; i < 4; i++) {
				reply [offset + i] = (byte)(seconds >> (24 - 8 * i));
				reply [offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
			}
		return reply;
	}

	void Serve ()
	{
		try {
			while (true) {
				IPEndPoint from = new IPEndPoint (IPAddress.Any, 0);
				byte[] request = udp.Receive (ref from);
				if (request.Length >= 48)
					udp.Send (Answer (request, DateTime.UtcNow), 48, from);
			}
		} catch (SocketException) {
		} catch (ObjectDisposedException) {
		}
	}

	public void Dispose () { udp.Close (); }
}
