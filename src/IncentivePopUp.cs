/*
 * A single shared modal with two boxes: a message pop-up, which can show a character holder
 * instead of its text, and a coin pop-up whose watch-ad button appears only when AdService reports
 * a video. Opening activates the canvas, fades a backdrop panel to 0.7 alpha and zooms the chosen
 * box from zero past 1.1 back to 1. Closing reverses this, hides the canvas and then runs the
 * given callback. Open stores the caller's callback until ButtonAction passes it on, and isOpen
 * lets Navigation decide whether back should close this pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class IncentivePopUp : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake becomes the shared one; later copies leave it unchanged.
	/// </summary>
	public static IncentivePopUp Instance;
    public Canvas canvas;
    public Image panel;
	public GameObject popUpBox;
	public GameObject coinPopUpBox;
	public Text buttonTextValue;
	public GameObject characterHolder;
	public GameObject watchAd;
	public Text details;
	public GameObject showedCharacter;

    bool isOpen;
    bool cancelAnimation;
    System.Action<bool> isSubmitClicked;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
            // The canvas is hidden here so the pop-up starts closed until Open or OpenCoinPopUp
            // runs.
            canvas.gameObject.SetActive (false);
            canvas.worldCamera = Camera.main;
		}
	}

	/// <summary>
	/// Open resets the holder off and the text on before calling this, so a requested holder
	/// replaces the text for that opening only.
	/// </summary>
	public void ActiveCharacterHolder()
	{
		characterHolder.SetActive (true);
		details.gameObject.SetActive (false);
	}

	public void Open(string details = "", string buttonTextValue = "", bool isToActiveCharacterHolder = false, System.Action<bool> isButtonClicked = null)
	{
        // Camera.main is read again on each opening instead of relying on the value bound in
        // Awake.
        canvas.worldCamera = Camera.main;

        SoundManager.Instance.PlaySound (SoundManager.Instance.popUp);

        // Each Open replaces the stored callback, so only the latest caller's callback can fire.
        isSubmitClicked = isButtonClicked;

        this.details.text = details;
        this.cancelAnimation = cancelAnimation;

        characterHolder.SetActive (false);
        this.details.gameObject.SetActive (true);

		if (isToActiveCharacterHolder) 
		{
			ActiveCharacterHolder ();
		}


		// An empty label leaves the button text from the previous opening in place.
		if (buttonTextValue != string.Empty) {
			this.buttonTextValue.text = buttonTextValue;
		}

		StartCoroutine(StartToOpen());
	}

	public void OpenCoinPopUp()
	{
        canvas.worldCamera = Camera.main;
        StartCoroutine (StartToOpen (true));
	}

	void OpenWithoutAnimation()
	{
		canvas.gameObject.SetActive (true);

        Color c = panel.color;
        c.a = 0.7f;
        panel.color = c;

		popUpBox.gameObject.transform.localScale = Vector2.one;

		isOpen = true;
	}
		
	/// <summary>
	/// The callback runs only after the closing animation ends and the canvas is hidden.
	/// </summary>
	public void Close(System.Action<bool> isClicked = null)
	{
        StartCoroutine(StartToClose(isClicked));
	}

	/// <summary>
	/// isCoinPopUp must match the box that was opened, because StartToClose animates only the box
	/// it is told about.
	/// </summary>
	public void Cancel(bool isCoinPopUp = false)
	{
		StartCoroutine(StartToClose(null, isCoinPopUp));
	}

	public bool IsOpen()
	{
		return isOpen;
	}

	/// <summary>
	/// Usually the stored callback goes to Close and fires after the box has shrunk away; with
	/// cancelAnimation set it fires first, before the close starts.
	/// </summary>
	public void ButtonAction()
	{
		if (cancelAnimation)
		{
            isSubmitClicked(true);
            Close();
        }
        else {
            Close(isSubmitClicked);
        }
    }

    /// <summary>
    /// The zoom to 1.1 is awaited but the settle to 1.0 is not, so isOpen turns true about 0.2 s
    /// in, as the second zoom begins.
    /// </summary>
    IEnumerator StartToOpen(bool isCoinPopUp = false)
    {
        canvas.gameObject.SetActive(true);

        FadePanel(0.7f);

        popUpBox.gameObject.transform.localScale = Vector2.zero;
        coinPopUpBox.gameObject.transform.localScale = Vector2.zero;
        
        if (isCoinPopUp)
        {
            popUpBox.SetActive(false);
            coinPopUpBox.SetActive(true);
            if (AdService.IsVideoAvailable())
            {
                watchAd.SetActive(true);
            }
            else
            {
                watchAd.SetActive(false);
            }
            
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector3(1.0f, 1.0f, 1.0f), 0.2f));
        }
        else
        {
            popUpBox.SetActive(true);
            coinPopUpBox.SetActive(false);
            
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            StartCoroutine(Actions.ZoomTo(popUpBox, new Vector3(1.0f, 1.0f, 1.0f), 0.2f));
        }
        isOpen = true;
    }

    /// <summary>
    /// The backdrop fades while the box overshoots to 1.1 and then shrinks to zero, which takes
    /// about 0.4 s before the canvas hides.
    /// </summary>
    IEnumerator StartToClose(System.Action<bool> isClicked, bool isCoinPopUp = false)
    {
        FadePanel(0);

        if (isCoinPopUp)
        {
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            yield return StartCoroutine(Actions.ZoomTo(coinPopUpBox, Vector2.zero, 0.2f));
        }
        else
        {
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
            yield return StartCoroutine(Actions.ZoomTo(popUpBox, Vector2.zero, 0.2f));
        }
            
        
        canvas.gameObject.SetActive (false);
		isOpen = false;

		if(isClicked != null)
		{
			isClicked(true);
		}

		// Unity's object test makes this false for a missing or destroyed object, so a shown
		// character is removed once per close.
		if (showedCharacter) {
			Destroy (showedCharacter);
		}
	}

	/// <summary>
	/// The fade starts without being awaited and takes 0.2 s; a target of 1 first clears the panel
	/// so the fade runs from transparent.
	/// </summary>
	void FadePanel(float alpha)
	{
		if (alpha == 1) 
		{
			Color c = panel.color;
			c.a = 0;
			panel.color = c;
		}

		StartCoroutine( Actions.FadeTo(panel, alpha, 0.2f) );
	}
}
