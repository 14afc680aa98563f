/*
 * Checks that each scene reads its own ad schedule entry and that the menu music fades to silence
 * before the gameplay clip. Schedule edits the GDKSettings asset loaded from Resources, and the
 * game is expected to read that same object. Session drives the clicks and captures the log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each scene reads its own schedule entry, and the music fades out to silence before the
/// gameplay clip starts.
/// </summary>
public class SceneScheduleAndCrossFadeTests
{
	private static List<GDKSettings.advertisementSettings> Schedule
	{
		get { return ((GDKSettings)Resources.Load("BrireLio/GameDevKit/GDKSettings")).AdvertisementSequence; }
	}

	[Fact]
	public void LevelSelectionShowsItsOwnScheduledAd()
	{
		using Session session = new Session().Start();
		// Setting MainMenu's entry to 5 exposes a LevelSelection that wrongly reads MainMenu's
		// entry, because its expected ad is interstitial 1 from UnityAds.
		Schedule.Find(e => e.SceneName == Scenes.MainMenu).SequenceID = 5;
		session.Run("click Play");
		Assert.Contains("interstitial 1 from UnityAds", session.Log.ToString());
		Assert.Contains("scene loaded LevelSelection", session.Log.ToString());
	}

	[Fact]
	public void LoadingScreenShowsItsOwnScheduledNativeAd()
	{
		using Session session = new Session().Start();
		// Only the LoadingScreen entry is changed, so the logged native ad id 5 must come from
		// that scene's own entry.
		Schedule.Find(e => e.SceneName == Scenes.LoadingScreen).SequenceID = 5;
		session.Run("click Play", "click Next");
		Assert.Contains("native ad 5: no network sequence", session.Log.ToString());
	}

	[Fact]
	public void CrossFadeReachesSilenceBeforeTheGameplayClip()
	{
		using Session session = new Session().Start();
		session.Run("click Play", "click Next");
		float quietest = 1f, loudest = 0f;
		// The loop steps one frame at a time while the menu clip plays, and the 1000-frame bound
		// ends it if the clip never switches.
		while (Session.Music.clip.name == "MenusMusic" && Engine.FrameCount < 1000)
		{
			Engine.Step();
			quietest = System.Math.Min(quietest, Session.Music.volume);
			loudest = System.Math.Max(loudest, Session.Music.volume);
		}
		// The volume must reach 0 (to two decimals) before the switch, and the peak of 0.8 is the
		// menu level at the start.
		Assert.Equal(0f, quietest, 2);
		Assert.Equal(0.8f, loudest, 2);
		// One more second lets the gameplay clip settle at about 0.6.
		Engine.Run(1f);
		Assert.Equal(0.6f, Session.Music.volume, 1);
	}
}
