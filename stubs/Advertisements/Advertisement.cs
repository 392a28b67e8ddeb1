// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): Advertisement, ShowOptions and ShowResult as the game
// uses them. No ad network here: an ad is always at hand while none is on screen; a shown ad ends on a later
// frame with the viewer's outcome. Nobody watches an ad here, so it ends
// Skipped and grants nothing; a test that plays the viewer may set `viewerOutcome` to Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		// Called once with the outcome when the ad closes.
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// How the viewer leaves the next ads.
		public static ShowResult viewerOutcome = ShowResult.Skipped;

		static bool showing;

		static Advertisement()
		{
			EngineLoop.onReset += () => { showing = false; viewerOutcome = ShowResult.Skipped; };
		}

		// A placement is ready while no ad is on screen.
		public static bool IsReady(string placementId)
		{
			return !showing;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (showing)
			{
				Later(() => { if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed); });
				return;
			}
			showing = true;
			ShowResult outcome = viewerOutcome;
			Later(() =>
			{
				showing = false;
				if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(outcome);
			});
		}

		static void Later(Action action) { EngineLoop.Later(action); }
	}
}
