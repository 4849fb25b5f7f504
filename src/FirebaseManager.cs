/*
 * Persistent singleton that turns on debug logging for Firebase and subscribes to Cloud Messaging
 * token and message events. init must be called to attach the handlers, and each call adds another
 * subscription, so calling it twice logs each event twice. Both handlers only write to the log, so
 * received messages do not reach the rest of the game.
 */
using UnityEngine;

using Firebase;
using Firebase.RemoteConfig;
using Firebase.Messaging;

public class FirebaseManager : MonoBehaviour
{
	public static FirebaseManager instance;

	static FirebaseManager ()
	{
		GameObject gameObject = new GameObject ();
		instance = gameObject.AddComponent<FirebaseManager> ();
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Inits this instance.
	/// </summary>
	public void init ()
	{
		Log.i ("FirebaseManager init");
		FirebaseApp.LogLevel = Firebase.LogLevel.Debug;
		FirebaseMessaging.TokenReceived += onTokenReceived;
		FirebaseMessaging.MessageReceived += onMessageReceived;
	}

    /// <summary>
    /// Ons the token received.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="token">Token.</param>
    public void onTokenReceived(object sender, TokenReceivedEventArgs token) {
		Log.i ("FirebaseManager Received Registration Token: " + token.Token);
	}

	/// <summary>
	/// Ons the message received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	public void onMessageReceived(object sender, MessageReceivedEventArgs args) {
		Log.i ("FirebaseManager Received a new message from: " + args.Message.From);
		Log.i("FirebaseManager Received a new message from: " + args.Message.From);
		Log.i("FirebaseManager Message ID: " + args.Message.MessageId);
		// Notification is null for messages that carry only data, so its fields are read only
		// inside this check.
		if (args.Message.Notification != null) {
			Log.i("FirebaseManager Message Badge: " + args.Message.Notification.Badge);
			Log.i("FirebaseManager Message Title: " + args.Message.Notification.Title);
			Log.i("FirebaseManager Message Body: " + args.Message.Notification.Body);
		}
	}
}
