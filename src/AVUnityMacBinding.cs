/*
 * Static Mac bindings for alerts and for purchase, restore, test-purchase and flush requests, each
 * with an empty body, so calls do nothing.
 */
using UnityEngine;


public class AVUnityMacBinding
{
	//-------------------------------------
	// Public Functions
    
	public static void ShowAlert (string title, string message) {}
	public static void RequestInAppPurchase(string purchaseID){}
	public static void RequestRestorePurchases() {}
	public static void RequestTestPurchase(string id) {}
	public static void FlushPurchases() {}
	//-------------------------------------
}
