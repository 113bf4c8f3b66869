// Stand-in for the house-ad service: once "fetched" it serves one blank ad per slot, pointing at a
// store id; pressing an ad opens its store page.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AceAdNetwork
{
	/// <summary>The ads the service has fetched, one per slot, made on first request.</summary>
	public class HouseAdServer
	{
		private readonly Dictionary<string, AVHouseAd> ads = new Dictionary<string, AVHouseAd>();

		public AVHouseAd AdFor(string slot)
		{
			AVHouseAd ad;
			if (!ads.TryGetValue(slot, out ad))
			{
				ad = new AVHouseAd { slot = slot, adURL = "com.example.housead." + slot.ToLowerInvariant(), active = true, image = new Texture2D(4, 4) { name = "house ad " + slot } };
				ads[slot] = ad;
			}
			return ad;
		}
	}
}

public class AVHouseAd
{
	public string slot;
	public string adURL;
	public bool active;
	public Texture2D image;

	public void AdvertPressed()
	{
		Application.OpenURL("market://details?id=" + adURL);
	}
}

public class AVHouseAdManager
{
	private static AVHouseAdManager instance;
	private readonly AceAdNetwork.HouseAdServer server = new AceAdNetwork.HouseAdServer();
	private bool fetched;

	public Action OnAdsFetched;

	public static AVHouseAdManager Instance { get { return instance ?? (instance = new AVHouseAdManager()); } }

	public void GetXMLFromServer(bool force)
	{
		Console.Out.WriteLine("[houseads] ads requested");
		fetched = true;
		if (OnAdsFetched != null)
		{
			OnAdsFetched();
		}
	}

	/// <summary>The slot's ad once the ads are fetched, else null.</summary>
	public AVHouseAd GetAdFromSlot(string slot)
	{
		return fetched && slot != null ? server.AdFor(slot) : null;
	}
}
