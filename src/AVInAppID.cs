/// <summary>
/// One store item of AVAppConstants.InAppPurchases. OnBought grants it; AmountBought counts the
/// purchases the store completed.
/// </summary>
public class AVInAppID
{
	public string Name;
	public string AndroidID;
	public string iOSID;
	public string WindowsPhoneID;
	public string AmazonID;
	public string Display;
	public bool isConsumable;
	public bool Managed;
	public string Price;
	public System.Action OnBought;
	public int AmountBought;
}
