/*
 * Decides which offers the game-over screen shows and when to ask for a rating, keeping its memory
 * in PlayerPrefs. CheckOffer hides the three offer boxes, then turns each back on when its own
 * test passes, so several can show at once. Time stamps are written by SaveCurrentTime as
 * underscore-joined local date parts and read back by GetTime. The daily gift and the rating
 * prompt each compare the hours since their stamp with a 24-hour limit. UIFreeGift and
 * UICharacterGift call the static setters when their gifts open.
 */
using UnityEngine;
using System;
using Facebook.Unity;

public class IncentiveService : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	public static IncentiveService Instance;

	const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";

	const string DAILY_RATE_TIME = "DAILY_RATE_TIME";
	const string FIRST_TIME_OFFER = "FIRST_TIME_OFFER";
	const string ALREADY_RATED = "ALREADY_RATED";
	int MAX_HOURS_TO_SHOW_DAILY_OFFER = 24;
	int MAX_HOURS_TO_SHOW_DAILY_RATE = 24;
	/// <summary>
	/// Static, so it counts calls for the whole process, is never saved and is never reset.
	/// </summary>
	static int RATE_SHOW_COUNT = 0;

	const string IS_LIKED = "incentive_is_liked";

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}

	/// <summary>
	/// Does nothing when no game-over screen exists.
	/// </summary>
	public void CheckOffer () {
		if (UIGameOver.Instance != null) {
			DisableOfferBoxes ();

			if (AdService.IsVideoAvailable ()) {
				AnalyticsService.Report ("coin_video_offered_from_gameover");
				UIGameOver.Instance.UIGetCoinWithVideo.SetActive (true);
			}

			// The || short-circuits, so the first-time test runs only when the daily test is
			// false. The daily test may also write the current time as a side effect.
			if (IsToShowDailyOffer () || IsToShowFirstTimeOffer ()) {
				AnalyticsService.Report ("free_gift_offered");	
				UIGameOver.Instance.UICoinBox.SetActive (true);
			}

			if (PurchaseManager.Instance.IsCharacterAvailable ()) {
				AnalyticsService.Report ("character_unlock_offered");
				UIGameOver.Instance.UICharacterGiftBox.SetActive (true);
			}
		}
	}

	void DisableOfferBoxes(){
		UIGameOver.Instance.UICoinBox.SetActive (false);
		UIGameOver.Instance.UIGetCoinWithVideo.SetActive (false);
		UIGameOver.Instance.UICharacterGiftBox.SetActive (false);
	}

	/// <summary>
	/// True for scores 0, 10, 20 and so on, including a score of 0.
	/// </summary>
	public static bool IsToGiveStar(){
		return ScoreManager.score % 10 == 0;
	}

	public void ShowCoinGetEffect(){
		UIGameOver.Instance.coinParticle.Play ();
	}
		
	bool IsToShowFirstTimeOffer(){
		return PlayerPrefs.GetInt (FIRST_TIME_OFFER) == 0;
	}

	public static void SetFlagToFirstTimeOffer(){
		PlayerPrefs.SetInt (FIRST_TIME_OFFER, 1);
	}

	/// <summary>
	/// With no saved stamp, it records now and returns false, so a first session can reach the gift
	/// only through the first-time flag. Example: a stamp 25 hours old gives TotalHours 25 &gt;= 24
	/// and returns true, while 23.5 hours returns false.
	/// </summary>
	bool IsToShowDailyOffer(){
		string t = PlayerPrefs.GetString (DAILY_OFFER_TIME);
		if (t == string.Empty) {
			SaveCurrentTime ();
		} else {
			DateTime dateTime = GetTime (t);
			DateTime now = DateTime.Now;
			TimeSpan span = now - dateTime;
			if (span.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_OFFER) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The counter goes up before the test, so the first call in a session never prompts. From the
	/// second call on, it prompts once a player who has not rated is 24 hours past DAILY_RATE_TIME.
	/// An empty stamp is filled with now, and that call returns false.
	/// </summary>
	public bool IsToShowDailyRating(){
		RATE_SHOW_COUNT++;
		if (RATE_SHOW_COUNT > 1) {
			if (!IsAlreadyRated ()) {
				string t = PlayerPrefs.GetString (DAILY_RATE_TIME);
				if (t == string.Empty) {
					SaveCurrentTime (DAILY_RATE_TIME);
				} else {
					DateTime dateTime = GetTime (t);
					DateTime now = DateTime.Now;
					TimeSpan span = now - dateTime;
					if (span.TotalHours >= MAX_HOURS_TO_SHOW_DAILY_RATE) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The stamp is saved before the popup opens, so choosing NO still delays the next prompt by 24
	/// hours. Only YES sets the rated flag and opens the store page.
	/// </summary>
	public void ShowRatingPopUp(){
		SaveCurrentTime (DAILY_RATE_TIME);
		PopUp.Instance.Open (string.Empty, "Enjoying the game? Leave us a review!", "YES", "NO",false,delegate(bool isSubmitClicked) {
			SetFlagToRate ();
			UnityEngine.Application.OpenURL ("https://play.google.com/store/apps/details?id=com.obririx.jump");
		}, delegate(bool isCancelClicked) {
		});
	}

	bool IsAlreadyRated(){
		return PlayerPrefs.GetInt (ALREADY_RATED) != 0;
	}

	public static void SetFlagToRate(){
		PlayerPrefs.SetInt (ALREADY_RATED, 1);
	}

	/// <summary>
	/// Expects six integers joined by underscores, in the order year, month, day, hour, minute,
	/// second, as SaveCurrentTime writes them. int.Parse throws on non-numeric text, and fewer than
	/// six parts throws on indexing.
	/// </summary>
	DateTime GetTime(string timeString){
		string [] parts = timeString.Split ('_');
		return new DateTime (int.Parse (parts [0]), int.Parse (parts [1]), int.Parse (parts [2]), int.Parse (parts [3]), int.Parse (parts [4]), int.Parse (parts [5]));
	}

	/// <summary>
	/// Parts are local time without zero padding. The key defaults to the daily offer slot.
	/// </summary>
	public static void SaveCurrentTime(string key = DAILY_OFFER_TIME){
		string time = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second;
		PlayerPrefs.SetString (key, time);
	}

	/// <summary>
	/// Only a stored 1 counts as liked. Nothing here clears the flag.
	/// </summary>
	public static bool IsFBLiked(){
		return PlayerPrefs.GetInt (IS_LIKED) == 1;
	}

	public static void SetFlagToFBLiked(){
		PlayerPrefs.SetInt (IS_LIKED, 1);
	}

}
