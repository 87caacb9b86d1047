/*
 * A single shared confirmation dialog. Open sets the message text, shows the submit and cancel
 * buttons only when they are given labels, and stores one callback for each button.
 * cancelAnimation picks an instant opening, with the backdrop at 0.7 alpha and the box at full
 * scale. It also makes Submit fire its callback before closing rather than after. Both buttons
 * close through the same fade-and-shrink coroutine, which hides the canvas and clears isOpen
 * before it invokes the chosen callback. Navigation relies on IsOpen to route back presses here
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopUp : MonoBehaviour
{
	public static PopUp Instance;
    public Canvas canvas;
    public Image panel;
    public GameObject popUpBox;
	public GameObject submit;
	public GameObject cancel;
    public Text submitTextValue;
    public Text cancelTextValue;
    public Text details;

    bool isOpen;
    bool cancelAnimation;
    System.Action<bool> isSubmitClicked;
    System.Action<bool> isCancelClicked;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
            // Hiding the canvas at wake-up means the dialog exists in the scene but starts closed.
            canvas.gameObject.SetActive (false);
		}
	}

	public void Open(string title = "", string details = "", string submitTextValue = "", string cancelTextValue = "",bool cancelAnimation = false, System.Action<bool> isSubmitClicked = null, System.Action<bool> isCancelClicked = null)
	{

		SoundManager.Instance.PlaySound (SoundManager.Instance.popUp);

		this.isSubmitClicked = isSubmitClicked;
		this.isCancelClicked = isCancelClicked;

		this.details.text = details;
        this.cancelAnimation = cancelAnimation;

        // Both buttons are reset to hidden, so Navigation's exit prompt, given YES and NO, shows
        // both, while an empty label keeps its button hidden.
        submit.SetActive (false);
        cancel.SetActive(false);

        if (submitTextValue != string.Empty) {
			this.submitTextValue.text = submitTextValue;
			submit.SetActive (true);
		}

		if (cancelTextValue != string.Empty) {
			this.cancelTextValue.text = cancelTextValue;
			cancel.SetActive (true);
		}

		// The instant path sets isOpen at once; the animated path sets it only after the zoom to
		// 1.1, about 0.2 s later.
		if (cancelAnimation)
        {
            OpenWithoutAnimation();
        } else { 
            StartCoroutine(StartToOpen());
        }
	}

	void OpenWithoutAnimation()
	{
        canvas.gameObject.SetActive(true);

        Color c = panel.color;
        c.a = 0.7f;
        panel.color = c;

        popUpBox.gameObject.transform.localScale = Vector2.one;

        isOpen = true;
    }

	public void Close(System.Action<bool> isClicked = null)
	{
        StartCoroutine(StartToClose(isClicked));
	}

	public bool IsOpen()
	{
		return isOpen;
	}

	/// <summary>
	/// In the instant mode the callback is null-checked and run before Close starts; otherwise it
	/// is deferred until the close finishes.
	/// </summary>
	public void Submit()
	{
        if (cancelAnimation)
        {
            if (isSubmitClicked != null)
            {
                isSubmitClicked(true);
            }
            Close();
        } else { 
            Close(isSubmitClicked);
        }
        
    }

	/// <summary>
	/// The cancel callback, which may be null, runs after the dialog has fully closed.
	/// </summary>
	public void Cancel()
	{
		Close(isCancelClicked);
	}
          		
    IEnumerator StartToOpen()
    {
        canvas.gameObject.SetActive(true);

        FadePanel(0.7f);

        popUpBox.gameObject.transform.localScale = Vector2.zero;

        yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
		// The settle back to 1.0 is not awaited, so isOpen turns true while the box is still
		// shrinking from 1.1.
		StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.0f, 1.0f), 0.2f));

        isOpen = true;
    }

    IEnumerator StartToClose(System.Action<bool> isClicked)
    {
		
		// The backdrop fade runs alongside the two awaited zooms, which take about 0.4 s in total.
		FadePanel(0);

		yield return StartCoroutine(Actions.ZoomTo(popUpBox, new Vector2(1.1f, 1.1f), 0.2f));
		yield return StartCoroutine(Actions.ZoomTo(popUpBox, Vector2.zero, 0.2f));
        
        canvas.gameObject.SetActive (false);
		isOpen = false;

		if(isClicked != null)
		{
			isClicked(true);
		}
	}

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
