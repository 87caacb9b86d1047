/*
 * A single shared handler for back navigation and faded scene changes. Back works through a fixed
 * order: resume a paused game, close PopUp, close IncentivePopUp, forward to the active panel,
 * pause gameplay, and otherwise ask to quit. LoadScene fades an overlay to opaque over loadingTime
 * before loading; after the new level loads, the overlay fades out again. isLoading blocks any
 * load that overlaps another.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Navigation : MonoBehaviour
{
	public static Navigation Instance;

	public GameObject currentActivePanel;

	public Canvas canvas;
	public Image panel;

	public float loadingTime = 0.6f;

	bool isLoading;

	void Awake() 
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Back();
		}
	}

	public void Back()
	{

		if (GlobalData.isInPause) {
			GameManager.Instance.DoResume();
		} else if (PopUp.Instance.IsOpen()) {
			PopUp.Instance.Close ();
		} else if (IncentivePopUp.Instance.IsOpen()) {
			// An empty callback is passed, so closing this way runs no follow-up action.
			IncentivePopUp.Instance.Close (delegate(bool isClicked) {
            });
		}
		else if (currentActivePanel != null) {
			// SendMessage calls any method named Back on the panel's components.
			currentActivePanel.SendMessage ("Back");
		}
		else if (GlobalData.isInGamePlay) {
			GameManager.Instance.DoPause ();
		} else {
			// Only YES quits; NO just closes the prompt.
			PopUp.Instance.Open (string.Empty, "ARE YOU SURE YOU WANT TO EXIT??", "YES", "NO", false, delegate(bool isSubmitClicked) {
				Application.Quit();
			}, delegate(bool isCancelClicked) {
			});
		}
	}

	public void LoadScene(int level, bool isToAnimate = true)
	{
		if (!isLoading) {
			if (isToAnimate) {
				StartCoroutine (StartLoadingScene (level));
			} else {
				// isLoading is cleared only by EndLoadingScene, which runs after the next level
				// has loaded.
				isLoading = true;
				SceneManager.LoadScene (level);
			}
		}
	}

	void EndLoad()
	{
		StartCoroutine (EndLoadingScene ());
	}

	IEnumerator StartLoadingScene(int level)
	{
		isLoading = true;

		// The panel is made transparent before the canvas shows, so the fade begins from clear.
		Color c = panel.color;
		c.a = 0;
		panel.color = c;

		canvas.gameObject.SetActive (true);

		yield return StartCoroutine (Actions.FadeTo (panel, 1, loadingTime));

		SceneManager.LoadScene (level);
	}

	IEnumerator EndLoadingScene()
	{
		yield return StartCoroutine (Actions.FadeTo (panel, 0, loadingTime));
        canvas.gameObject.SetActive (false);

		isLoading = false;
	}

	void OnLevelWasLoaded()
	{
		EndLoad ();
	}

    /// <summary>
    /// Gameplay is paused whenever Unity sends this message while a game is in progress.
    /// </summary>
    void OnApplicationPause()
    {
		if (GlobalData.isInGamePlay) {
			GameManager.Instance.DoPause ();
		}
    }
}
