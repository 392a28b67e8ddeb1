// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces it hands out: the active social
// platform (Google Play Games here, as if activated at start) and its local user.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		// Signs the user in; the callback comes on a later frame with the outcome.
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform active;

		static Social() { EngineLoop.onReset += () => active = null; }

		public static ISocialPlatform Active
		{
			get { return active ?? GooglePlayGames.PlayGamesPlatform.Instance; }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}
