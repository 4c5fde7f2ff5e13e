// Stand-in for the Google Play Games plugin: PlayGamesPlatform is the engine's local social
// platform (sign-in at once, scores and achievements kept in memory) under the name "PlayGames".
// InitializeInstance makes the platform once and Activate makes it
// Social.Active; both report what they changed and do nothing when it is already so.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		protected override string platformName {
			get { return "PlayGames"; }
		}

		/// <summary>The first call makes the platform; later calls keep it (and its signed-in user).</summary>
		public static void InitializeInstance (PlayGamesClientConfiguration configuration)
		{
			if (instance != null) {
				return;
			}
			instance = new PlayGamesPlatform ();
			Debug.Log ("[PlayGames] initialized");
		}

		/// <summary>Makes the platform Social.Active, making it if InitializeInstance was not called.</summary>
		public static PlayGamesPlatform Activate ()
		{
			InitializeInstance (null);
			if (Social.Active != instance) {
				Social.Active = instance;
				Debug.Log ("[PlayGames] activated");
			}
			return instance;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		PlayGamesClientConfiguration ()
		{
		}

		public class Builder
		{
			public PlayGamesClientConfiguration Build ()
			{
				return new PlayGamesClientConfiguration ();
			}
		}
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	/// <summary>The native platform's configuration; nothing here reads it.</summary>
	public class PlatformConfiguration
	{
	}
}
