// Stand-in for the platform's billing service: it answers unpaid unless a test grants a product.
using System;
using System.Collections.Generic;

namespace Store
{
	public static class StoreService
	{
		static readonly List<string> granted = new List<string> ();

		public static void Initialize (IEnumerable<string> productIds, Action<bool> onInitialized)
		{
			Console.WriteLine ("[Store] initialize " + string.Join (",", productIds));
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

		// Test-only: the only ways to make it pay.
		public static void GrantForTest (string productId)
		{
			granted.Add (productId);
		}

		public static void ResetForTest ()
		{
			granted.Clear ();
		}
	}
}
