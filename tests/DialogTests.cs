/*
 * Drives the dialog and navigation singletons through a built scene, calling Run between actions
 * so that open and close animations and deferred callbacks finish before anything is checked.
 * PopUp is checked both ways: without its animation flag, a button callback waits for the close,
 * and with the flag the dialog is open at once and the callback runs while it is still open.
 * IncentivePopUp, the coin box, the Escape order across pause, dialogs and panels, and the scene
 * fade are checked through the same shared instances and the printed output.
 */
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
	[Fact]
	public void ConfirmDialogShowsLabelledButtonsAndRunsSubmitAfterTheClose()
	{
		Start();
		bool? openWhenSubmitted = null;
		// The callback records whether the dialog was still open when it ran, and the empty cancel
		// label leaves the cancel button hidden, as the checks below expect.
		PopUp.Instance.Open("", "Sure?", "YES", "", false, clicked => openWhenSubmitted = PopUp.Instance.IsOpen());
		Run();
		Assert.True(PopUp.Instance.submit.activeSelf);
		Assert.False(PopUp.Instance.cancel.activeSelf);
		Assert.Equal("YES", PopUp.Instance.submitTextValue.text);
		PopUp.Instance.Submit();
		// Still null straight after Submit, so the callback is deferred until frames run; after
		// Run it reads false, which means it ran after the close.
		Assert.Null(openWhenSubmitted);
		Run();
		Assert.False(openWhenSubmitted);
		Assert.False(PopUp.Instance.canvas.gameObject.activeSelf);

		bool cancelled = false;
		// The seventh argument is the cancel callback, and Cancel followed by Run must invoke it.
		PopUp.Instance.Open("", "Sure?", "", "NO", false, null, clicked => cancelled = true);
		Run();
		PopUp.Instance.Cancel();
		Run();
		Assert.True(cancelled);
	}

	[Fact]
	public void ConfirmDialogWithCancelAnimationOpensAtOnceAndRunsSubmitBeforeTheClose()
	{
		Start();
		bool? openWhenSubmitted = null;
		PopUp.Instance.Open("", "Sure?", "YES", "NO", true, clicked => openWhenSubmitted = PopUp.Instance.IsOpen());
		// With the animation flag true, IsOpen is already true with no frame run, unlike the first
		// test.
		Assert.True(PopUp.Instance.IsOpen());
		PopUp.Instance.Submit();
		Assert.True(openWhenSubmitted);
		Run();

		// No callbacks are given here, and Submit must still close the dialog.
		PopUp.Instance.Open("", "Sure?", "YES", "", true);
		PopUp.Instance.Submit();
		Run();
		Assert.False(PopUp.Instance.IsOpen());
	}

	[Fact]
	public void IncentiveDialogShowsDetailsOrTheCharacterAndKeepsTheOldButtonText()
	{
		Start();
		bool clicked = false;
		IncentivePopUp.Instance.Open("Get more", "WATCH", false, c => clicked = true);
		Run();
		Assert.True(IncentivePopUp.Instance.IsOpen());
		Assert.True(IncentivePopUp.Instance.popUpBox.activeSelf);
		Assert.Equal("Get more", IncentivePopUp.Instance.details.text);
		Assert.Equal("WATCH", IncentivePopUp.Instance.buttonTextValue.text);
		IncentivePopUp.Instance.ButtonAction();
		Run();
		Assert.True(clicked);
		Assert.False(IncentivePopUp.Instance.IsOpen());

		clicked = false;
		// An empty button label keeps "WATCH" from the previous open, and the true flag swaps the
		// details text for the character holder.
		IncentivePopUp.Instance.Open("New", "", true, c => clicked = true);
		Run();
		Assert.Equal("WATCH", IncentivePopUp.Instance.buttonTextValue.text);
		Assert.True(IncentivePopUp.Instance.characterHolder.activeSelf);
		Assert.False(IncentivePopUp.Instance.details.gameObject.activeSelf);
		IncentivePopUp.Instance.Cancel();
		Run();
		Assert.False(IncentivePopUp.Instance.canvas.gameObject.activeSelf);
		// Cancel closes the canvas without invoking the button callback.
		Assert.False(clicked);
	}

	[Fact]
	public void CoinBoxShowsWatchAdOnlyWhenAVideoIsReady()
	{
		Start();
		IncentivePopUp.Instance.OpenCoinPopUp();
		Run();
		Assert.True(IncentivePopUp.Instance.coinPopUpBox.activeSelf);
		// The constructor left no video ready, so the button stays hidden; the box is reopened
		// after the change because the check only updates on open.
		Assert.False(IncentivePopUp.Instance.watchAd.activeSelf);
		IncentivePopUp.Instance.Cancel(true);
		Run();
		AdNetwork.MakeVideoReadyForTest(true);
		IncentivePopUp.Instance.OpenCoinPopUp();
		Run();
		Assert.True(IncentivePopUp.Instance.watchAd.activeSelf);
	}

	[Fact]
	public void BackKeyWalksItsOrder()
	{
		Start();
		GlobalData.isInPause = true;
		PopUp.Instance.Open("", "Sure?", "YES");
		Run();
		// While paused, Escape first clears the pause and leaves the dialog open.
		Escape();
		Assert.False(GlobalData.isInPause);
		Assert.True(PopUp.Instance.IsOpen());
		IncentivePopUp.Instance.Open("Get more");
		Run();
		// With both dialogs up, Escape closes PopUp first and IncentivePopUp only on the next
		// press.
		Escape();
		Assert.False(PopUp.Instance.IsOpen());
		Assert.True(IncentivePopUp.Instance.IsOpen());
		Escape();
		Assert.False(IncentivePopUp.Instance.IsOpen());

		GlobalData.isInGamePlay = true;
		Escape();
		Assert.True(GlobalData.isInPause);
		Escape();
		// Whatever the second Escape did, the game must be paused once OnApplicationPause is sent.
		Navigation.Instance.gameObject.SendMessage("OnApplicationPause");
		Assert.True(GlobalData.isInPause);
		GlobalData.isInPause = GlobalData.isInGamePlay = false;

		// With nothing open and neither flag set, Escape asks to exit, and confirming sets
		// Engine.quit.
		Escape();
		Assert.Equal("ARE YOU SURE YOU WANT TO EXIT??", Dialog);
		PopUp.Instance.Submit();
		Run();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void BackKeyGoesToTheShownPanel()
	{
		Start();
		ShowPanel("GameOver");
		ShowPanel("FreeGift");
		Escape();
		Assert.True(UI.Instance.gameOverPrefab.activeSelf);
		Assert.Contains("sound: button", printed.ToString());
	}

	[Fact]
	public void SceneLoadFadesTheCoverInAndOutAndIgnoresARequestDuringTheLoad()
	{
		Start();
		Navigation.Instance.LoadScene(1);
		// At 0.3 seconds the cover is partly faded in and the scene is not yet loaded; the second
		// request falls inside the load and must not load again, so after 1.7 seconds in total the
		// line appears once.
		Run(0.3f);
		Assert.True(Navigation.Instance.canvas.gameObject.activeSelf);
		Assert.InRange(Navigation.Instance.panel.color.a, 0.3f, 0.7f);
		Assert.DoesNotContain("scene 1 loaded", printed.ToString());
		Navigation.Instance.LoadScene(1);
		Run(1.4f);
		Assert.False(Navigation.Instance.canvas.gameObject.activeSelf);
		Assert.Equal(1, Count("scene 1 loaded"));
	}
}
