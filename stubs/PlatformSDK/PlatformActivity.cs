// Stand-in for the platform SDKs' Android activity (the Java side that Brirovo and ralvilorPlatform call through
// UnityPlayer.currentActivity). The sign-in and pay services are not rebuilt: a sign-in signs its one user in at
// once, with a new ticket, and answers through the result the scripts read (user id, ticket, and the channel or
// a timestamp, one a line); a pay answers that nothing was paid; every other call does nothing.
using System;
using UnityEngine;

public static class PlatformActivity
{
	public const string UserId = "platform1";
	// The object that carries the Brirovo and ralvilorPlatform scripts.
	const string Receiver = "main";

	public static object Call(string method, object[] args)
	{
		string signedIn = UserId + "\n" + Guid.NewGuid().ToString("N") + "\n";
		switch (method)
		{
			case "GetPromptChannel": return "0";
			case "Brirovo_Login":
			case "Brirovo_LoginOtherBtn":
				FrameLoop.UnitySendMessage(Receiver, "OnBrirovoResult", signedIn + args[0]);
				break;
			case "ralvilor_Login":
				FrameLoop.UnitySendMessage(Receiver, "OnefunActivityResult", signedIn + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
				break;
			case "Brirovo_Pay":
			case "Brirovo_SpecificPay":
				// The pay window closes ("phchase") without a payment.
				FrameLoop.UnitySendMessage(Receiver, "OnBrirovoResult", "phchase\nnot paid");
				break;
		}
		return null;
	}
}
