/*
 * Checks ScoreManager from counting through game over: the live score text and its pop-scale
 * animation, storing and reporting the best score, the celebration rule, and the star flag that
 * only ResetScore turns on.
 */
using UnityEngine;
using Xunit;

public class ScoreTests : GameTest
{
	[Fact]
	public void ScoreCountsUpBecomesBestAndShowsOnGameOver()
	{
		Start();
		for (int a = 0; a < 3; a++)
		{
			ScoreManager.Instance.IncreaseScore();
		}
		// After 0.1 seconds the text shows 3 and is still scaled up; after two more seconds the
		// scale is back to exactly 1.
		Run(0.1f);
		Assert.Equal("3", ScoreManager.Instance.UIGamePlayScore.text);
		Assert.True(ScoreManager.Instance.UIGamePlayScore.transform.localScale.x > 1);
		Run();
		Assert.Equal(1f, ScoreManager.Instance.UIGamePlayScore.transform.localScale.x);
		bool celebrated = false;
		ScoreManager.Instance.SetBestScore(celebrate => celebrated = true);
		ScoreManager.Instance.SetLastScore();
		Assert.Equal(3, ScoreManager.Instance.GetBestScore());
		// A best of 3 is too low to ask for a celebration.
		Assert.False(celebrated);
		Assert.Contains("leaderboard: score 3", printed.ToString());
		Assert.False(IncentiveService.IsToGiveStar());
		UI.Instance.ActivePanel(UI.Instance.gameOverPrefab);
		Assert.Equal("3", UIGameOver.Instance.UIGameOverScore.text);
		Assert.Equal("BEST 3", UIGameOver.Instance.UIBestScore.text);
		ScoreManager.Instance.ResetScore();
		Assert.Equal("0", ScoreManager.Instance.UIGamePlayScore.text);
		Assert.True(IncentiveService.IsToGiveStar());
	}

	[Fact]
	public void OnlyAHigherBestAbove5AsksToCelebrate()
	{
		Start();
		int asked = 0;
		ScoreManager.score = 6;
		ScoreManager.Instance.SetBestScore(celebrate => asked++);
		// The same score of 6 asked a second time is no longer higher than the best, so only the
		// first call asks and reports.
		ScoreManager.Instance.SetBestScore(celebrate => asked++);
		Assert.Equal(1, asked);
		Assert.Equal(1, Count("leaderboard: score 6 not reported, nobody is signed in"));
	}

	[Fact]
	public void CelebrationPlaysTheCelebrateSound()
	{
		Start();
		ScoreManager.Instance.ShowBestScoreCelebration();
		Assert.Contains("sound: celebrate", printed.ToString());
		// Playing the celebration must also set isCelebrated.
		Assert.True(ScoreManager.isCelebrated);
	}
}
