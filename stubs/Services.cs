// Stand-ins for the outside services the scripts call: TalkingData analytics, the Testin crash
// report SDK and the OpenIAB billing plug-in. Each prints one line a call and does nothing more.
using System;
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId) => Console.WriteLine($"TalkingDataGA.OnStart({appId}, {channelId})");
	public static void OnEnd() => Console.WriteLine("TalkingDataGA.OnEnd()");
}

public static class TDGAAccount
{
	public static void SetAccount(string accountId) => Console.WriteLine($"TDGAAccount.SetAccount({accountId})");
}

public class TestinInit : MonoBehaviour { }

namespace OnePF
{
	public static class OpenIAB
	{
		static GameObject eventManager;

		// The billing plug-in's event object, made on first use and kept across scene loads.
		public static GameObject EventManager
		{
			get
			{
				if (eventManager == null)
				{
					eventManager = new GameObject("OpenIABEventManager");
					eventManager.AddComponent<OpenIABEventManager>();
					UnityEngine.Object.DontDestroyOnLoad(eventManager);
				}
				return eventManager;
			}
		}
	}

	public class OpenIABEventManager : MonoBehaviour
	{
		void OnPurchaseSucceeded(string purchase) => Console.WriteLine($"OpenIABEventManager.OnPurchaseSucceeded({purchase})");
		void OnPurchaseFailed(string error) => Console.WriteLine($"OpenIABEventManager.OnPurchaseFailed({error})");
	}
}
