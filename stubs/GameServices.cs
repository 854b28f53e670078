// Plain stand-ins for the game service (its singleton and UM_GameServiceManager) and the ad service
// (UnityEngine.Advertisements): there is no server; they print what they do.
using System;

namespace SA.Common.Pattern
{
	public static class Singleton<T> where T : new()
	{
		public static readonly T Instance = new T();
	}
}

public class UM_GameServiceManager
{
	public void Connect() => Console.WriteLine("Game service: connected");
	public void ShowLeaderBoardUI(string id) => Console.WriteLine("Game service: leaderboard " + id);
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// Ready, and a shown ad ends Finished, unless these settings say otherwise.
	public static class Advertisement
	{
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) => ready;

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Ad: " + placementId + " " + result);
			options.resultCallback(result);
		}
	}
}
