// BestHTTP replacement, not the maker's code: Socket.IO sockets handed on to the SocketIOClient
// package, one connection per namespace. Every callback runs in the frame loop.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using UnityEngine;

namespace BestHTTP.SocketIO
{
	public class SocketOptions
	{
		/// <summary>
		/// This is false unless set, while BestHTTP's SocketOptions defaults AutoConnect to true.
		/// Left false, a Socket here never connects, and its Emit keeps waiting for the connection.
		/// </summary>
		public bool AutoConnect;
		public TimeSpan ReconnectionDelay;
		public Transports.TransportTypes ConnectWith;
	}

	public class SocketManager
	{
		readonly Uri uri;
		readonly SocketOptions options;
		readonly Dictionary<string, Socket> sockets = new Dictionary<string, Socket>();

		public SocketManager(Uri uri, SocketOptions options)
		{
			this.uri = uri;
			this.options = options;
		}

		/// <summary>The "/" namespace.</summary>
		public Socket Socket { get { return GetSocket("/"); } }

		public Socket GetSocket(string nsp)
		{
			if (!sockets.TryGetValue(nsp, out Socket socket))
			{
				socket = sockets[nsp] = new Socket(new Uri(uri, nsp), options);
			}
			return socket;
		}

		public void Close()
		{
			foreach (Socket socket in sockets.Values) socket.Disconnect();
		}
	}

	public class Socket
	{
		readonly SocketIOClient.SocketIO client;
		readonly Dictionary<string, List<SocketIOCallback>> handlers = new Dictionary<string, List<SocketIOCallback>>();
		TaskCompletionSource<bool> connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

		internal Socket(Uri uri, SocketOptions options)
		{
			client = new SocketIOClient.SocketIO(uri, new SocketIOClient.SocketIOOptions
			{
				Path = "/socket.io",
				Transport = options.ConnectWith == Transports.TransportTypes.WebSocket ? SocketIOClient.Common.TransportProtocol.WebSocket : SocketIOClient.Common.TransportProtocol.Polling,
				Reconnection = true,
				ReconnectionDelayMax = (int)options.ReconnectionDelay.TotalMilliseconds,
			});
			client.OnConnected += (sender, e) => { connected.TrySetResult(true); Deliver("connect", null); };
			client.OnDisconnected += (sender, reason) =>
			{
				connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
				Deliver("disconnect", null);
			};
			client.OnAny((name, context) => { Deliver(name, new Packet(context.RawText)); return Task.CompletedTask; });
			if (options.AutoConnect) Connect();
		}

		void Connect()
		{
			Task.Run(async () =>
			{
				try { await client.ConnectAsync(); }
				catch (Exception e) { Debug.Log("Socket.IO connect failed: " + e.Message); }
			});
		}

		void Deliver(string name, Packet packet)
		{
			Engine.Post(() =>
			{
				if (!handlers.TryGetValue(name, out List<SocketIOCallback> list)) return;
				foreach (SocketIOCallback callback in list.ToArray())
				{
					try { callback(this, packet); }
					catch (Exception e) { Debug.LogException(e); }
				}
			});
		}

		public void On(string eventName, SocketIOCallback callback)
		{
			if (!handlers.TryGetValue(eventName, out List<SocketIOCallback> list)) handlers[eventName] = list = new List<SocketIOCallback>();
			list.Add(callback);
		}

		public void Off(string eventName, SocketIOCallback callback)
		{
			if (handlers.TryGetValue(eventName, out List<SocketIOCallback> list)) list.Remove(callback);
		}

		/// <summary>Sends once the connection is up; the acknowledgement reaches the callback in the frame loop.</summary>
		public Socket Emit(string eventName, SocketIOAckCallback callback, params object[] args)
		{
			Task.Run(async () =>
			{
				try
				{
					await connected.Task;
					await client.EmitAsync(eventName, args, message =>
					{
						Engine.Post(() => callback(this, new Packet(message.RawText)));
						return Task.CompletedTask;
					});
				}
				catch (Exception e) { Debug.Log("Socket.IO emit failed: " + e.Message); }
			});
			return this;
		}

		public void Disconnect()
		{
			Task.Run(async () =>
			{
				try { await client.DisconnectAsync(); client.Dispose(); }
				catch (Exception e) { Debug.Log("Socket.IO disconnect failed: " + e.Message); }
			});
		}
	}

	/// <summary>ToString() is the JSON array of the arguments: an ack's [data], an event's ["Name", data].</summary>
	public class Packet
	{
		readonly string json;
		public Packet(string json) { this.json = json; }
		public override string ToString() { return json; }
	}
}

namespace BestHTTP.SocketIO.Transports
{
	public enum TransportTypes { Polling, WebSocket }
}

namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
