// Stand-in for the platform's billing service: it answers unpaid unless a test grants a product.
using System;
using System.Collections.Generic;

namespace Store
{
	public static class StoreService
	{
		static readonly List<string> granted = new List<string> ();

		public static bool IsInitialized { get; private set; }

		public static void Initialize (IEnumerable<string> productIds, Action<bool> onInitialized)
		{
			Console.WriteLine ("[Store] initialize " + string.Join (",", productIds));
			IsInitialized = true;
			onInitialized (true);
		}

		public static void Purchase (string productId, Action<bool, string> onResult)
		{
			bool paid = granted.Contains (productId);
			Console.WriteLine ("[Store] purchase " + productId + (paid ? ": granted for test" : ": declined"));
			onResult (paid, paid ? null : "stand-in store: payment declined");
		}

		public static void RestorePurchases (Action<List<string>> onRestored)
		{
			Console.WriteLine ("[Store] restore: " + granted.Count + " owned");
			onRestored (new List<string> (granted));
		}

		public static void QuerySubscriptions (Action<List<string>> onQueried)
		{
			Console.WriteLine ("[Store] query subscriptions: " + granted.Count + " valid");
			onQueried (new List<string> (granted));
		}

		public static bool IsSubscriptionValid (string productId)
		{
			bool valid = granted.Contains (productId);
			Console.WriteLine ("[Store] subscription " + productId + (valid ? ": valid" : ": not valid"));
			return valid;
		}

		// Test-only: the only ways to make it pay.
		public static void GrantForTest (string productId)
		{
			granted.Add (productId);
		}

		public static void ResetForTest ()
		{
			IsInitialized = false;
			granted.Clear ();
		}
	}
}
