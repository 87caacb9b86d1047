/*
 * Runs the free coin gift panel. Enabling it drops the box from above with a bounce and hides the
 * ruby display until the panel is disabled. Opening writes the daily-offer stamp and the
 * first-time flag, plays the box animation, and after one second grants a coin amount through
 * IStore.Give and shows it. Back returns to the game-over panel only when no opening is in
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFreeGift : MonoBehaviour {

	public static UIFreeGift Instance;

	public GameObject
		backButton,
		tutorial,
		UIGiftBox,
		UIGiftBoxHolder;
		public Text UIGiftValue;

		public ParticleSystem coinParticleSystem;

		public Animator UIGiftBoxAnimator;
		public Animator UIGiftValueAnimator;

		bool isToClose = true;
		/// <summary>
		/// The amount is drawn uniformly from these entries; with both set to 20, every gift gives
		/// 20.
		/// </summary>
		int[] giftvalues = new int[]{20,20};

		void OnEnable(){
			Instance = this;
			// An opening cut short by a disable ends here, so the box can be opened again.
			isToClose = true;
			StartCoroutine (ShowGiftBox());
			ScoreManager.Instance.rubyParent.SetActive (false);
		}

		void OnDisable(){
			// The rubies come back here on disable, whichever way the panel closes.
			Instance = null;
			ScoreManager.Instance.rubyParent.SetActive (true);
		}

		IEnumerator ShowGiftBox () {
			UIGiftBox.SetActive(true);
			UIGiftValue.gameObject.SetActive(false);
			// The holder starts 530 units above centre and moves down over 0.2 s. The squash to
			// 0.75 height starts 0.17 s in.
			UIGiftBoxHolder.transform.localPosition = new Vector2 (0, 530);
			StartCoroutine(Actions.Move (UIGiftBoxHolder, Vector3.zero, 0.2f));
			yield return new WaitForSeconds (0.17f);
			yield return StartCoroutine(Actions.ZoomTo (UIGiftBoxHolder, new Vector3 (1,0.75f), 0.1f));
			yield return StartCoroutine(Actions.ZoomTo (UIGiftBoxHolder, new Vector3 (1f, 1f), 0.1f));
		}
		
		public void OpenGiftBox () {
			// isToClose is false while a box is opening, so a second tap opens nothing.
			if (isToClose) {
				StartCoroutine (StartToOpen());
			}
		}

		IEnumerator StartToOpen(){
			// Both writes happen before any wait, so the offer counts as used as soon as opening
			// starts. The daily gift then stays hidden for 24 hours.
			IncentiveService.SaveCurrentTime ();
			IncentiveService.SetFlagToFirstTimeOffer ();
			isToClose = false;
			tutorial.SetActive (false);
			backButton.SetActive (false);
			UIGiftBoxAnimator.SetTrigger ("triggerToOpen");
			yield return new WaitForSeconds (1);
			SoundManager.Instance.PlaySound (SoundManager.Instance.celebrate);
			UIGiftBox.SetActive (false);
			GetRandomGiftValue ();
			UIGiftValue.gameObject.SetActive (true);
			coinParticleSystem.Play ();
			backButton.SetActive (true);
			isToClose = true;
		}

		/// <summary>
		/// With int arguments Random.Range excludes its maximum, so the index runs from 0 to
		/// Length-1. The coins are given before the number is shown.
		/// </summary>
		void GetRandomGiftValue(){
			int t = giftvalues [Random.Range (0, giftvalues.Length)];
			IStore.Give (IStoreIDS.VIRTUAL_CURRENCY, t);
			UIGiftValue.text = t.ToString();
		}
		
		public void Back(){
			if (isToClose) {
				SoundManager.Instance.PlaySound (SoundManager.Instance.button);
				UI.Instance.ActivePanel (UI.Instance.gameOverPrefab);
			}
		}
			
}
