/*
 * Sends iOS rating, version and share requests to the static AVRatingsManagerBinding, and builds
 * email as a mailto URI that Magic.Wand.OpenRate opens.
 */
using System;
using UnityEngine;

public class AVRatingsManagerIOS : AVRatingsManager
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
		// Passes a fixed app identifier string to the binding, then lets the base rate flow run.
		AVRatingsManagerBinding.AskToRate("YOUR_IOS_APP_ID");
		base.OpenStoreToRate();
	}

	//---------------------------------
	//Email function
	
	public override void OpenEmail( string sendTo, string subject, string contents)
	{
		// Subject and body are escaped separately so that characters such as & or ? inside them
		// cannot split the query. For example, the subject "Hi there" becomes subject=Hi%20there.
		Magic.Wand.OpenRate( "mailto:" + sendTo + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(contents));
	}
	private string MyEscapeURL(string url){
		 
		return WWW.EscapeURL(url).Replace("+","%20");
 
	}
	//---------------------------------

	
	public override string GetVersion()
	{
		return AVRatingsManagerBinding.GetVersion();
	}
	
	
	///---------------------------------
	// Share Email with Text

	public override void Share ( string subject, string contents )
	{
		Debug.Log("Ratings manager share");
		AVRatingsManagerBinding.Share( subject, contents );
	}		

	//---------------------------------
	// Share Email with Image

	public override void ShareImageTwitter ( string subject, string file )
	{
		AVRatingsManagerBinding.ShareImageTwitter( subject, file );
	}
	
	public override void ShareImageFacebook ( string subject, string file )
	{
		AVRatingsManagerBinding.ShareImageFacebook( subject, file );
	}
}
