// Stand-ins for the platform services (payment SDK, account SDK, App Store restore, log upload): each call writes what it
// did; their answers are public fields with plain defaults that a test may set.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaymentSDK
{
	static readonly PaymentSDK instance = new PaymentSDK();
	public bool music = true;
	public bool moreGame = true;

	public static PaymentSDK getInstance() { return instance; }
	public void InitPaymentSDK() { Debug.Log("PaymentSDK: initialised"); }
	public bool isMusic() { return music; }
	public bool haveMoreGame() { return moreGame; }
	public void startMoreGame() { Debug.Log("PaymentSDK: opens more games"); }
	public void exitGame() { Debug.Log("PaymentSDK: exits the game"); Application.Quit(); }
	public void openInternet() { Debug.Log("PaymentSDK: opens the network settings"); }
	public bool isHaveInternet { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
}

public class AldeniaSDK
{
	public string uid;
	public bool cp;
	public int unreadMail;

	public string GetUID() { return uid; }
	public bool IsCP() { return cp; }
	public int GetUnReadMailCount() { return unreadMail; }
	public void OpenKefu() { Debug.Log("AldeniaSDK: opens customer service"); }
	public void OpenMailPage() { Debug.Log("AldeniaSDK: opens the mail page"); }
	public void OpenCDKey() { Debug.Log("AldeniaSDK: opens the CD key page"); }
	public void openRank() { Debug.Log("AldeniaSDK: opens the rank"); }
}

// The App Store answers unpaid: nothing is restored unless a test's own call fills restored.
public class IOSPaymentManager
{
	public static readonly IOSPaymentManager instance = new IOSPaymentManager();
	public readonly List<string> restored = new List<string>();

	public void restoreCompletedTransactions(Action<bool, int, string> callback)
	{
		Debug.Log("IOSPaymentManager: restores " + restored.Count + " purchases");
		foreach (string product in restored) callback(true, 0, product);
	}
}

public class LogPageManager
{
	public static readonly LogPageManager Instance = new LogPageManager();
	public void Flush() { Debug.Log("LogPageManager: uploads the logs"); }
}
