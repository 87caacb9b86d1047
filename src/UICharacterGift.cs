/*
 * Runs the character gift panel. Enabling it hides the ruby display and slides the car in with a
 * small squash. Tapping the box hides the buttons, drives the car out, centres and enlarges the
 * box, and triggers its opening animation. After one second it unlocks a random character and
 * shows it. Back applies that character, returns to the game-over panel and shows the rubies
 * again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UICharacterGift : MonoBehaviour {

	public static UICharacterGift Instance;

	public GameObject
		UIBackButton,
		UIUseCoinButton,
		UICharacterShowCase,
		UICharacterMeshParent,
		UICar,
		UIGiftBox,
		UIGiftBoxHolder;

		public Animator UIGiftBoxAnimator;

		public ParticleSystem particle;

		/// <summary>
		/// True when idle and false while StartToOpen runs, which blocks both OpenGiftBox and Back.
		/// </summary>
		bool isToClose = true;

		bool isFinished = false;

		ItemInfo info;

	/// <summary>
	/// Instance is set on every enable and cleared on disable.
	/// </summary>
	void OnEnable(){
		Instance = this;
		StartCoroutine (ShowGiftBox());
		ScoreManager.Instance.rubyParent.SetActive (false);
	}

	void OnDisable(){
		Instance = null;
	}
		
	IEnumerator ShowGiftBox () {
			UIGiftBox.SetActive(true);
			StartCoroutine(Actions.Move (UICar, Vector3.zero, 0.2f));
			yield return new WaitForSeconds (0.17f);
			yield return StartCoroutine(Actions.ZoomTo (UICar, new Vector3 (0.9f, 1f), 0.1f));
			yield return StartCoroutine(Actions.ZoomTo (UICar, new Vector3 (1f, 1f), 0.1f));
	}
		
	public void OpenGiftBox () {
		if (isToClose) {
			isToClose = false;
			StartCoroutine (StartToOpen());
		}
	}

	IEnumerator StartToOpen(){
		UIBackButton.SetActive (false);
		UIUseCoinButton.SetActive (false);
		// Makes the box a direct child of this panel before the car's moves begin.
		UIGiftBox.transform.parent = this.transform;
		// The car nudges to x=20, then leaves to x=-850 while the box moves to the centre and its
		// holder scales to 1.5 over the same 0.2 s.
		yield return StartCoroutine(Actions.Move (UICar, new Vector2 (20, 0), 0.2f));
		StartCoroutine(Actions.Move (UIGiftBox, Vector2.zero, 0.2f));
		StartCoroutine(Actions.ZoomTo (UIGiftBoxHolder, new Vector2 (1.5f, 1.5f), 0.2f));
		yield return StartCoroutine(Actions.Move (UICar, new Vector2 (-850, 0), 0.2f));
		UIGiftBoxAnimator.SetTrigger("triggerToOpen");
		yield return new WaitForSeconds (1);
		SoundManager.Instance.PlaySound (SoundManager.Instance.celebrate);
		particle.Play ();
		UIGiftBox.SetActive (false);
		ShowcaseCharacter ();
		UIBackButton.SetActive (true);
		isToClose = true;
		isFinished = true;
	}

	/// <summary>
	/// The showcase stays hidden unless a character comes back.
	/// </summary>
	void ShowcaseCharacter(){
		UICharacterShowCase.SetActive (false);
		info = PurchaseManager.Instance.UnlockRandomCharacter ();
		if (info != null) {
			UICharacterShowCase.SetActive (true);
		}
	}
		
		
		
	/// <summary>
	/// Select is called with ignoreBuying left true, so the gift is applied only if IStore reports
	/// it as purchased.
	/// </summary>
	public void Back(){
		if (isToClose) {
			SoundManager.Instance.PlaySound (SoundManager.Instance.button);
			if (info != null) {
				PurchaseManager.Instance.Select (info);
			}
			UI.Instance.ActivePanel (UI.Instance.gameOverPrefab);
			ScoreManager.Instance.rubyParent.SetActive (true);
		}
	}
}
