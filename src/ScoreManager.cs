/*
 * Keeps the current run's score and ruby count in static fields, pulses the gameplay score label
 * on each point, and stores the last and best scores in PlayerPrefs. SetBestScore reports a new
 * best to SocialService and asks the caller to celebrate only above 5 points. SetScoreToGameOverUI
 * reads back the stored values, so the setters must run before it to show this run.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour
{
	public static ScoreManager Instance;
	public GameObject rubyParent;
	public UnityEngine.UI.Text UIGamePlayScore;
    public UnityEngine.UI.Text UIGamePlayRuby;

    /// <summary>
    /// Being static, the score outlives scene reloads until ResetScore zeroes it.
    /// </summary>
    public static int score;
    public static int currentRuby;

    public static bool isCelebrated;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}


    void Start() {
        UIPurchase.UpdateCurrencyInfo();
    }

    public void IncreaseScore()
    {
        score++;
        StartCoroutine(IncreasingScore());
    }
    
    IEnumerator IncreasingScore()
    {
        // The label updates at once; the 1.1 zoom and the return to 1.0 take 0.1 s each.
        UIGamePlayScore.text = score.ToString();
		yield return StartCoroutine(Actions.ZoomTo(UIGamePlayScore.gameObject, new Vector2(1.1f,1.1f), 0.1f));
		yield return StartCoroutine(Actions.ZoomTo(UIGamePlayScore.gameObject, new Vector2(1.0f,1.0f), 0.1f));
    } 

    IEnumerator CelebrateBestScore()
    {
        isCelebrated = true;

        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);

        yield return PV.wait_4s;

        StopCelebration();
    }

    public void StopCelebration()
    {
    }

    public void SetBestScore(System.Action<bool> isToCelebrate )
    {
        // GetBestScore gives 0 when nothing is stored. For example, a score of 7 against a best of
        // 4 saves 7 and celebrates, while a score of 3 against 0 is saved without celebrating.
        if (GetBestScore() < score)
        {
            SocialService.SetScore(score);

            PlayerPrefs.SetInt("best_score_key", score);

            if (score > 5)
            {
                isToCelebrate(true);
            }
        }
    }

    public void ShowBestScoreCelebration()
    {
        StartCoroutine(CelebrateBestScore());
    }

    public void HideBestScoreCelebration()
    {
    }

    IEnumerator HideCelebration()
    {
        yield return null;
    }

    public void SetLastScore()
    {
        PlayerPrefs.SetInt("last_score_key", score);
    }

    int GetLastScore()
    {
        return PlayerPrefs.GetInt("last_score_key");
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt("best_score_key");
    }

    public void SetScoreToGameOverUI()
    {
        if (UIGameOver.Instance != null)
        {
            // The game-over texts come from PlayerPrefs, not from the live score field.
            UIGameOver.Instance.UIGameOverScore.text = GetLastScore().ToString();
            UIGameOver.Instance.UIBestScore.text = "BEST " + GetBestScore().ToString();
        }
    }

    public void ResetScore()
    {
        score = 0;
        UIGamePlayScore.text = score.ToString();
    }
}
