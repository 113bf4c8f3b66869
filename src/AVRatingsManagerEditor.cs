/*
 * Editor ratings manager that logs rate and share requests to the console. Rating then continues
 * into the base implementation, while sharing stops at the log.
 */
using UnityEngine;

public class AVRatingsManagerEditor : AVRatingsManager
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
		Debug.Log("Asking to rate");
		base.OpenStoreToRate();
	}
	
	public override void Share ( string subject, string contents )
	{
		Debug.Log("Asking to Share");
	}
}
