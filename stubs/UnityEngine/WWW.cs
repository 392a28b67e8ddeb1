// Stand-in for UnityEngine.WWW, the URL download that a coroutine yields on. No network here: a request completes
// on the next frame with an error and no data, as on an offline device.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		readonly int startFrame;

		public WWW(string url)
		{
			startFrame = Time.frameCount;
		}

		public bool isDone { get { return Time.frameCount > startFrame; } }

		// Set once the request is done.
		public string error { get { return isDone ? "Cannot resolve destination host" : null; } }

		// The downloaded image; none came, so (as Unity does for data that is no image) a small placeholder.
		public Texture2D texture { get { return isDone ? new Texture2D(8, 8) : null; } }

		public override bool keepWaiting { get { return !isDone; } }
	}
}
