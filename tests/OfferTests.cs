/*
 * Checks the offers on the game-over panel: the coin box for the first-time and daily gift, the
 * video coin box, and the character gift box. It also checks the free gift and character gift
 * panels, when the rating prompt may come back, and the like flag. Earlier sessions are simulated
 * by writing PlayerPrefs keys before Start, and timing by backdating timestamps with HoursAgo.
 */
using UnityEngine;
using Xunit;

public class OfferTests : GameTest
{
	/// <summary>
	/// Found again on every access, so it always reads the panel in the current scene.
	/// </summary>
	static UIGameOver GameOver => Find("GameOver").GetComponent<UIGameOver>();

	[Fact]
	public void GameOverShowsTheScoresAndTheFirstTimeGiftAndACoinChangeRechecksTheOffers()
	{
		Start();
		// The last and best score are stored before the panel is shown so that its texts can read
		// them.
		ScoreManager.score = 7;
		ScoreManager.Instance.SetLastScore();
		ScoreManager.Instance.SetBestScore(celebrate => { });
		ShowPanel("GameOver");
		Assert.Equal("7", GameOver.UIGameOverScore.text);
		Assert.Equal("BEST 7", GameOver.UIBestScore.text);
		Assert.True(GameOver.UICoinBox.activeSelf);
		Assert.False(GameOver.UIGetCoinWithVideo.activeSelf);
		Assert.False(GameOver.UICharacterGiftBox.activeSelf);
		Assert.Contains("analytics: free_gift_offered", printed.ToString());

		// The panel is not shown again, so the character gift box appearing here shows that a coin
		// change alone rechecks the offers.
		IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 100);
		Assert.True(GameOver.UICharacterGiftBox.activeSelf);
		Assert.Contains("analytics: character_unlock_offered", printed.ToString());
	}

	[Fact]
	public void DailyGiftComesBack24HoursAfterTheLastOne()
	{
		// Setting FIRST_TIME_OFFER skips the first-time gift, so only the daily timer decides.
		PlayerPrefs.SetInt("FIRST_TIME_OFFER", 1);
		PlayerPrefs.SetString("DAILY_OFFER_TIME", HoursAgo(23));
		Start();
		ShowPanel("GameOver");
		Assert.False(GameOver.UICoinBox.activeSelf);
		PlayerPrefs.SetString("DAILY_OFFER_TIME", HoursAgo(24));
		// At 23 hours the box stays hidden, and at 24 hours a manual CheckOffer brings it back.
		IncentiveService.Instance.CheckOffer();
		Assert.True(GameOver.UICoinBox.activeSelf);
	}

	[Fact]
	public void VideoBoxFollowsTheAdServiceAndCharacterGiftNeedsALockedCharacter()
	{
		Start();
		// Owning every shop item leaves nothing locked, so even 500 coins must not bring up the
		// character gift.
		foreach (GameObject item in PurchaseManager.Instance.itemPrefabs)
		{
			IStore.Give(item.name, 1);
		}
		IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 500);
		AdNetwork.MakeVideoReadyForTest(true);
		ShowPanel("GameOver");
		Assert.True(GameOver.UIGetCoinWithVideo.activeSelf);
		Assert.Contains("analytics: coin_video_offered_from_gameover", printed.ToString());
		Assert.False(GameOver.UICharacterGiftBox.activeSelf);
	}

	[Fact]
	public void FreeGiftGives20CoinsAfterOneSecondAndIsUsedUp()
	{
		Start();
		ShowPanel("GameOver");
		ShowPanel("FreeGift");
		UIFreeGift.Instance.OpenGiftBox();
		Run(0.5f);
		// The second open, half a second in, must not add coins: at 0.9 seconds the balance is
		// still 0, and after that it is exactly 20.
		UIFreeGift.Instance.OpenGiftBox();
		Run(0.4f);
		Assert.Equal(0, Coins);
		Run();
		Assert.Equal(20, Coins);
		Assert.Equal("20", UIFreeGift.Instance.UIGiftValue.text);
		Assert.True(UIFreeGift.Instance.UIGiftValue.gameObject.activeInHierarchy);
		Assert.Equal("20", ScoreManager.Instance.UIGamePlayRuby.text);
		Escape();
		Assert.True(GameOver.gameObject.activeSelf);
		Assert.False(Find("FreeGift").activeSelf);
		// Back on the game-over panel, the coin box stays hidden because the gift is used up.
		Assert.False(GameOver.UICoinBox.activeSelf);
	}

	[Fact]
	public void CharacterGiftBuysALockedCharacterAndEquipsItOnBack()
	{
		Start();
		IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 100);
		ShowPanel("GameOver");
		ShowPanel("CharacterGift");
		UICharacterGift.Instance.OpenGiftBox();
		// Back right after opening does not leave the panel, while the 100 coins are already spent
		// and the character is on show.
		UICharacterGift.Instance.Back();
		Run();
		Assert.True(Find("CharacterGift").activeSelf);
		Assert.Equal(0, Coins);
		Assert.True(UICharacterGift.Instance.UICharacterShowCase.activeSelf);
		UICharacterGift.Instance.Back();
		Run();
		Assert.True(GameOver.gameObject.activeSelf);
		Assert.NotEqual("char1", Ball);
		Assert.True(IStore.IsPurchased(Ball));
	}

	[Fact]
	public void RatingWaitsASessionAnd24HoursAndYesEndsIt()
	{
		Start();
		// The first session never shows the prompt, and its first check stores DAILY_RATE_TIME.
		Assert.False(IncentiveService.Instance.IsToShowDailyRating());
		Assert.False(IncentiveService.Instance.IsToShowDailyRating());
		Assert.NotEqual("", PlayerPrefs.GetString("DAILY_RATE_TIME"));
		PlayerPrefs.SetString("DAILY_RATE_TIME", HoursAgo(24));
		Assert.True(IncentiveService.Instance.IsToShowDailyRating());

		IncentiveService.Instance.ShowRatingPopUp();
		Run();
		PopUp.Instance.Submit();
		Run();
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.obririx.jump", printed.ToString());
		// After Yes, even a timer backdated 24 hours no longer brings the prompt back.
		PlayerPrefs.SetString("DAILY_RATE_TIME", HoursAgo(24));
		Assert.False(IncentiveService.Instance.IsToShowDailyRating());
	}

	[Fact]
	public void RatingNoWaitsAnother24Hours()
	{
		PlayerPrefs.SetString("DAILY_RATE_TIME", HoursAgo(24));
		Start();
		// Called once for its side effect on the timer before the prompt is shown; after No, the
		// fresh 24-hour wait keeps the check false.
		IncentiveService.Instance.IsToShowDailyRating();
		IncentiveService.Instance.ShowRatingPopUp();
		Run();
		PopUp.Instance.Cancel();
		Run();
		Assert.DoesNotContain("open url", printed.ToString());
		Assert.False(IncentiveService.Instance.IsToShowDailyRating());
	}

	[Fact]
	public void FacebookLikeFlagStaysSet()
	{
		// Fresh PlayerPrefs start unset, and the flag reads true once it is set.
		Assert.False(IncentiveService.IsFBLiked());
		IncentiveService.SetFlagToFBLiked();
		Assert.True(IncentiveService.IsFBLiked());
	}
}
