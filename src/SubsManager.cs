using System.Collections.Generic;
using Store;

// Subscriptions owned, as the store's query answers them.
public class SubsManager {
	public static SubsManager instance = new SubsManager();

	public bool DidQueryAllSubsPurchases;
	List<string> validSubs = new List<string>();

	public void init() {
		StoreService.QuerySubscriptions(ids => {
			validSubs = ids;
			DidQueryAllSubsPurchases = true;
			Log.i("SubsManager query finished, valid: " + string.Join(",", ids));
		});
	}

	// Read every frame by the lottery panel, so it answers from the query instead of asking again.
	public bool DidSubValid(string productId) {
		return validSubs.Contains(productId);
	}
}
