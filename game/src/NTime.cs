/*
 * Fetches network time over UDP from a list of servers and is driven as a coroutine. CheckTime
 * tries each server in turn through TryCheckTime. TryCheckTime resolves the host asynchronously,
 * then chains connect, send and receive callbacks on a socket. Meanwhile the coroutine polls
 * shared flags each frame until a reply arrives or a wall-clock timeout expires. A successful
 * reply sets Time and HasReceivedTime; if no server answers, Failed is set.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;

public class NTime
{
	public bool HasReceivedTime {
		get { return hasReceivedTime; }
	}
	
	
	public DateTime Time {
		get { return time; }
	}
	
	
	public bool Failed {
		get { return failed; }
	}
	
	public bool IsChecking{ get; private set; }
	
	
	private bool hasReceivedTime;
	private DateTime time;
	
	private bool failed;
	
	// The setting NTP_SERVERS (comma-separated) replaces the list below.
	public string[] servers = Environment.GetEnvironmentVariable ("NTP_SERVERS") != null ? Environment.GetEnvironmentVariable ("NTP_SERVERS").Split (',') : new string[] {
		                           "time.nist.gov",
		"pool.ntp.org",
		"europe.pool.ntp.org",
		"asia.pool.ntp.org",
		"oceania.pool.ntp.org",
		"north-america.pool.ntp.org",
		"south-america.pool.ntp.org",
		"africa.pool.ntp.org",
		"ntp1.inrim.it",
		"ntp2.inrim.it"
	};
	
	
	private float timeoutTimerPerConnection = 5f;
	
	private IPAddress[] addresses = new IPAddress[0];
	
	private Socket socket;
	
	private bool isConnecting = false;
	
	private bool dnsCallbackDone = false;
	private bool dnsCallbackSucces = false;
	
	public float TimeoutTimerPerConnection {
		get { return timeoutTimerPerConnection;}
		set { timeoutTimerPerConnection = value;}
	}
	
	
	
	~NTime ()
	{
		if (socket != null) {
			try {
				socket.Shutdown (SocketShutdown.Send);
				socket.Close ();
			} catch (Exception) {}
		}
	}
	
	/// <summary>
	/// A second call while one is running yields once and ends without touching the flags. Servers
	/// are tried in order, and the loop stops at the first one that yields a time.
	/// </summary>
	public IEnumerator CheckTime ()
	{
		if (!IsChecking) {
			IsChecking = true;
			failed = false;
			hasReceivedTime = false;
			
			for (int i = 0; i < servers.Length; i ++) {
				
				IEnumerator current = TryCheckTime (servers [i]);
				while (current.MoveNext ()) {
					yield return current.Current;
				}
				
				if (hasReceivedTime && !failed) {
					break;
				}
			}
			
			// if all server queries fail
			if (!hasReceivedTime) {
				failed = true;
			}
			yield return null;
			
			IsChecking = false;		
		} else {
			yield return null;
		}
	}
	
	
	
	/// <summary>
	/// Completes the lookup started in TryCheckTime and reports back only through fields, which the
	/// coroutine polls. A host that cannot be resolved leaves dnsCallbackSucces false.
	/// </summary>
	private void DnsCallback (IAsyncResult asyncResult)
	{
		try {
			addresses = Dns.EndGetHostAddresses (asyncResult);
			dnsCallbackSucces = true;
		} catch (Exception) {
			// invalid server
			dnsCallbackSucces = false;
		}
		dnsCallbackDone = true;
	}
	
	private IEnumerator TryCheckTime (string server)
	{
		try {
			// If BeginGetHostAddresses throws, the callback never runs, so the lookup is ended
			// here as a failed one.
			dnsCallbackDone = false;
			Dns.BeginGetHostAddresses (server, DnsCallback, null);
		} catch (Exception) {
			dnsCallbackSucces = false;
			dnsCallbackDone = true;
		}
		
		while (!dnsCallbackDone) {
			yield return null;
		}
		
		// Only the first resolved address is used, over an IPv4 UDP socket on port 123.
		if (dnsCallbackSucces && addresses != null && addresses.Length > 0) {
			try {
				socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				
				SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs ();
				
				socketEventArg.Completed += new EventHandler<SocketAsyncEventArgs> (SocketEventArg_Completed);
				
				socketEventArg.RemoteEndPoint = new IPEndPoint (addresses [0], 123);
				
				socketEventArg.UserToken = socket;
				
				isConnecting = true;
				// A connect that finishes synchronously raises no Completed event either.
				if (!socket.ConnectAsync (socketEventArg)) {
					ProcessConnect (socketEventArg);
				}
			} catch (Exception) {
				isConnecting = false;
			}
				
			// Counts down with wall-clock time rather than frame time, so the default 5 seconds
			// holds at any frame rate. The callbacks end the wait early by clearing isConnecting.
			float timeoutTimer = timeoutTimerPerConnection;
			DateTime lastTime = DateTime.Now;
			while (isConnecting && timeoutTimer > 0) {
				DateTime now = DateTime.Now;
				timeoutTimer -= (float)(now - lastTime).TotalSeconds;
				lastTime = now;
				yield return null;
			}
				
			// The socket is shut down and closed after every attempt, whether or not a reply came,
			// and failures here are ignored.
			try {
				if (socket != null) {
					socket.Shutdown (SocketShutdown.Send);
					socket.Close ();
				}
			} catch (Exception) {}
		}
		yield return null;
	}
	
	void SocketEventArg_Completed (object sender, SocketAsyncEventArgs e)
	{
		switch (e.LastOperation) {
		case SocketAsyncOperation.Connect:
			ProcessConnect (e);
			break;
		case SocketAsyncOperation.Receive:
			ProcessReceive (e);
			break;
		case SocketAsyncOperation.Send:
			ProcessSend (e);
			break;
		default:
			break;
		}
	}
	
	private void ProcessConnect (SocketAsyncEventArgs e)
	{
		try {
			if (e.SocketError == SocketError.Success) {   
				// Builds a 48-byte request with only its first byte set; the same buffer and event
				// args are reused to receive the reply.
				byte[] sendBuffer = new byte[48];
				sendBuffer [0] = 0x23;
				for (int i = 1; i < 48; i++) {
					sendBuffer [i] = 0;
				}
				
				e.SetBuffer (sendBuffer, 0, sendBuffer.Length);
				
				Socket socket = e.UserToken as Socket;
				
				// When SendAsync returns false, the operation finished synchronously and no
				// Completed event follows, so the next step is called directly. ReceiveAsync below
				// follows the same rule.
				bool willRaiseEvent = socket.SendAsync (e);
				if (!willRaiseEvent) {
					ProcessSend (e);
				}
			} else {
				// wrong ip
				isConnecting = false;
			}
		} catch (Exception) {
			isConnecting = false;
		}
	}
	
	private void ProcessReceive (SocketAsyncEventArgs e)
	{
		try {
			if (e.SocketError == SocketError.Success) {
				// Retrieve the data from the buffer  
				byte[] response = e.Buffer;
				
				// decodifica i dati
				byte[] intPart = new byte[] { response [43], response [42], response [41], response [40] };   //Seconds
				byte[] fractPart = new byte [] { response [47], response [46], response [45], response [44] };
				
				// Both four-byte fields are reversed because BitConverter reads in machine order,
				// which is little-endian on common hardware, while the reply is big-endian. Whole
				// seconds become milliseconds; for example, 3 gives 3000.
				ulong milliseconds = ((ulong)BitConverter.ToUInt32 (intPart, 0) * 1000L);
				// Scales the fraction of a second, counted out of 2^32, to milliseconds; for
				// example, 0x80000000 gives 2147483648 × 1000 / 4294967296 = 500.
				ulong fractionMilliseconds = ((ulong)BitConverter.ToUInt32 (fractPart, 0) * 1000L) / 0x100000000L;
				
				Int64 totalMilliseconds = (Int64)(milliseconds + fractionMilliseconds);
				
				// The seconds count from the start of 1900 in UTC, so Time is a UTC value.
				DateTime startOfEpoch = new DateTime (1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				
				startOfEpoch += TimeSpan.FromTicks (totalMilliseconds * TimeSpan.TicksPerMillisecond);
				
				time = startOfEpoch;
				hasReceivedTime = true;
			}
			isConnecting = false;
		} catch (Exception) {
			isConnecting = false;
		}
	}
	
	private void ProcessSend (SocketAsyncEventArgs e)
	{
		try {
			if (e.SocketError == SocketError.Success) {
				Socket socket = e.UserToken as Socket;
				bool willRaiseEvent = socket.ReceiveAsync (e);
				if (!willRaiseEvent) {
					ProcessReceive (e);
				}
			} else {
				// wrong ip
				isConnecting = false;
			}
		} catch (Exception) {
			isConnecting = false;
		}
	}
}
