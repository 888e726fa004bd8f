// Stands in for the Android in-app billing plug-in (IABAndroid, and IABAndroidManager's result
// events), in memory, no store. It answers unpaid: every purchase fails and a restore finds nothing.
// Only a test's own call sets answersPaid, and then purchases succeed.
using System;

public static class IABAndroidManager
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;

	internal static void purchaseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
	internal static void purchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void transactionsRestored() { if (transactionsRestoredEvent != null) transactionsRestoredEvent(); }
}

public static class IABAndroid
{
	// A test's own switch; billing answers unpaid unless it is set.
	public static bool answersPaid;

	static bool isInitialized;

	public static void init(string publicKey) { isInitialized = true; }

	public static void purchaseProduct(string productId)
	{
		if (!isInitialized) IABAndroidManager.purchaseFailed("billing is not initialized");
		else if (answersPaid) IABAndroidManager.purchaseSucceeded(productId);
		else IABAndroidManager.purchaseFailed("purchase of " + productId + " was not paid");
	}

	public static void restoreTransactions() { IABAndroidManager.transactionsRestored(); }
}
