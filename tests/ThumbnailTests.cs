/*
 * Checks how Thumbnail shows an AudioResource and hands it on when clicked. The helper assigns the
 * label, texture and lock-icon widgets before calling CreateThumbnail. The lock icon is expected
 * only for a locked resource while GameGlobal.hasAds is true, so each test sets hasAds itself
 * rather than depending on the order the shared collection runs in.
 */
using AudioApp;
using UnityEngine;
using Xunit;

// GameGlobal.hasAds is static and the purchase tests clear it, so these share their collection.
[Collection("Game")]
public class ThumbnailTests
{
	private static Thumbnail CreateThumbnail(AudioResource res)
	{
		Thumbnail thumbnail = new GameObject("Thumbnail").AddComponent<Thumbnail>();
		thumbnail.m_label = new GameObject("Label").AddComponent<UILabel>();
		thumbnail.m_texture = new GameObject("Texture").AddComponent<UITexture>();
		thumbnail.m_lockIcon = new GameObject("LockIcon").AddComponent<UITexture>();
		thumbnail.CreateThumbnail(res);
		return thumbnail;
	}

	[Fact]
	public void LockedResourceWithAdsShowsNameImageAndLock()
	{
		GameGlobal.hasAds = true;
		Thumbnail thumbnail = CreateThumbnail(new AudioResource("Rain", "rain", true));
		Assert.Equal("Rain", thumbnail.m_label.text);
		Assert.NotNull(thumbnail.m_texture.mainTexture);
		Assert.True(thumbnail.m_lockIcon.gameObject.activeSelf);
	}

	[Fact]
	public void LockIconHiddenForUnlockedResourceOrWithoutAds()
	{
		GameGlobal.hasAds = true;
		// The lock icon is hidden in both cases: an unlocked resource with ads, and a locked
		// resource once ads are gone.
		Assert.False(CreateThumbnail(new AudioResource("Ocean", "ocean", false)).m_lockIcon.gameObject.activeSelf);
		GameGlobal.hasAds = false;
		Assert.False(CreateThumbnail(new AudioResource("Rain", "rain", true)).m_lockIcon.gameObject.activeSelf);
	}

	[Fact]
	public void ClickHandsResourceOnThroughEventManager()
	{
		AudioResource res = new AudioResource("Rain", "rain", true);
		AudioResource loaded = null;
		System.Action<AudioResource> load = r => loaded = r;
		EventManager.OnLoadResource += load;
		CreateThumbnail(res).ThumbnailClicked();
		// The handler is removed right after the click, so it does not outlive the test on the
		// static event.
		EventManager.OnLoadResource -= load;
		Assert.Same(res, loaded);
	}
}
