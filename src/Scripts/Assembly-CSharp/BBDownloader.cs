using UnityEngine;
using System;
using System.Collections;

public static class BBDownloader
{
	public static void download(MonoBehaviour owner, string url, Action<string,WWW> success, Action<string,string> failure, string downloadID)
	{
		owner.StartCoroutine(downloadRoutine(url, success, failure, downloadID));
	}

	private static IEnumerator downloadRoutine(string url, Action<string,WWW> success, Action<string,string> failure, string downloadID)
	{
		WWW www = new WWW(url);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			if(success != null) success(downloadID, www);
		}
		else if(failure != null)
		{
			failure(downloadID, www.error);
		}
	}

	// offline when the device has no network or the CloudController fakes it
	public static void checkInternetConnection(MonoBehaviour owner, Action connected, Action notConnected)
	{
		CloudController cloud = owner as CloudController;
		if(Application.internetReachability == NetworkReachability.NotReachable || (cloud != null && cloud.fakeNoInternet))
		{
			notConnected();
		}
		else
		{
			connected();
		}
	}
}
