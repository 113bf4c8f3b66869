/*
 * Handles rating, email, version, store and sharing requests on Android through two native
 * helpers. Magic.Wand opens the fixed store-page URI, while AVAndroidInterface.Notification
 * handles email, the version lookup and the listing of other games.
 */
using UnityEngine;

public class AVRatingsManagerAndroid : AVRatingsManager
{
	//------------------
	//Start

	protected override void OnStart()
	{
		base.OnStart();
	}

	//-------------------

	public override void OpenStoreToRate()
	{
		Magic.Wand.OpenRate( "market://details?id=com.torriro.trafficracing" );
	}

	public override void OpenEmail( string sendTo, string subject, string contents)
	{
		AVAndroidInterface.Notification.OpenEmail( sendTo, subject, contents );
	}
	
	public override string GetVersion()
	{
		return AVAndroidInterface.Notification.GetVersion();
	}
	
	public override void OpenStoreToOurGames()
	{
		AVAndroidInterface.Notification.OpenToOurGames();
	}

	/// <summary>
	/// Share ignores its subject and contents and opens the share flow with the fixed store URI.
	/// The two image-sharing overrides below do the same and also ignore the file.
	/// </summary>
	public override void Share ( string subject, string contents )
	{
		Magic.Wand.OpenShare( "market://details?id=com.torriro.trafficracing" );
	}		
	
	public override void ShareImageTwitter ( string subject, string file )
	{
		Magic.Wand.OpenShare( "market://details?id=com.torriro.trafficracing" );
	}
	
	public override void ShareImageFacebook ( string subject, string file )
	{
		Magic.Wand.OpenShare( "market://details?id=com.torriro.trafficracing" );
	}
}
