// Stand-in for the push-messaging SDK: a host or test raises tokens and messages to reach the handlers.
using System;

namespace Firebase
{
	public enum LogLevel { Debug, Info, Warning, Error, Assert }

	public sealed class FirebaseApp
	{
		static LogLevel level;

		public static LogLevel LogLevel {
			get { return level; }
			set { level = value; Console.WriteLine ("[Firebase] log level " + value); }
		}
	}
}

// Imported by the game but nothing in it is used; an empty namespace would not reach other assemblies.
namespace Firebase.RemoteConfig
{
	internal static class Empty
	{
	}
}

namespace Firebase.Messaging
{
	public sealed class FirebaseNotification
	{
		public string Badge { get; set; }
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public sealed class FirebaseMessage
	{
		public string From { get; set; }
		public string MessageId { get; set; }
		public FirebaseNotification Notification { get; set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }

		public MessageReceivedEventArgs (FirebaseMessage message)
		{
			Message = message;
		}
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }

		public TokenReceivedEventArgs (string token)
		{
			Token = token;
		}
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		// Host/test hooks: raise the events as the SDK would, with sender null.
		public static void RaiseTokenReceived (string token)
		{
			Console.WriteLine ("[Firebase] token " + token);
			TokenReceived?.Invoke (null, new TokenReceivedEventArgs (token));
		}

		public static void RaiseMessageReceived (FirebaseMessage message)
		{
			Console.WriteLine ("[Firebase] message " + message.MessageId + " from " + message.From);
			MessageReceived?.Invoke (null, new MessageReceivedEventArgs (message));
		}

		public static void ResetForTest ()
		{
			TokenReceived = null;
			MessageReceived = null;
		}
	}
}
