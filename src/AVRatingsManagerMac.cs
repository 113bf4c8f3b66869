using UnityEngine;

/// <summary>
/// Only defers to the base class; there is no Mac-specific rating behaviour.
/// </summary>
public class AVRatingsManagerMac : AVRatingsManager
{
	//------------------
	//Start

	protected override void OnStart()
	{
		base.OnStart();
	}

	public override void OpenStoreToRate()
	{
		base.OpenStoreToRate();
	}
}
