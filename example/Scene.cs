/*
 * Builds the whole scene by hand, in the way a Unity scene file would hold it. Each top-level
 * object is made inactive, its children and components are added, and the scripts' public fields
 * are pointed at them. Only at the end are the listed roots switched on. While a root is inactive,
 * none of its behaviours gets Awake or OnEnable, so every field is set before any script runs.
 * Objects made with shown false (the 22 character prefabs, GameOver, FreeGift and CharacterGift)
 * stay inactive after Build, for the game's scripts to show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Builds the one scene as a Unity scene file would hold it: the objects are built inactive, their fields wired,
/// then activated. Art is a blank placeholder: materials, clips and animators carry a name only.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		// Collects the roots to switch on at the end; a Root made with shown false is left out of
		// this list and so stays inactive.
		List<GameObject> roots = new List<GameObject>();
		GameObject Root(string name, bool shown = true)
		{
			GameObject g = new GameObject(name);
			g.SetActive(false);
			if (shown)
			{
				roots.Add(g);
			}
			return g;
		}
		// The child itself is left active, so it goes live the moment its root does; only objects
		// made by Root start switched off.
		GameObject Child(string name, GameObject parent)
		{
			GameObject g = new GameObject(name);
			g.transform.parent = parent.transform;
			return g;
		}
		// Makes a child with that name holding one component of type T, and returns the component
		// so that a script's field can be set to it.
		T Add<T>(string name, GameObject parent) where T : Component, new() => Child(name, parent).AddComponent<T>();

		Root("Main Camera").AddComponent<Camera>();

		PopUp popUp = Root("PopUp").AddComponent<PopUp>();
		// Each PopUp field points at the child that plays that part: the canvas sits under the
		// root, and the panel and box sit under the canvas.
		popUp.canvas = Add<Canvas>("PopUpCanvas", popUp.gameObject);
		popUp.panel = Add<Image>("PopUpPanel", popUp.canvas.gameObject);
		popUp.popUpBox = Child("PopUpBox", popUp.canvas.gameObject);
		popUp.details = Add<Text>("Details", popUp.popUpBox);
		popUp.submit = Child("Submit", popUp.popUpBox);
		popUp.submitTextValue = Add<Text>("SubmitText", popUp.submit);
		popUp.cancel = Child("Cancel", popUp.popUpBox);
		popUp.cancelTextValue = Add<Text>("CancelText", popUp.cancel);

		IncentivePopUp incentivePopUp = Root("IncentivePopUp").AddComponent<IncentivePopUp>();
		incentivePopUp.canvas = Add<Canvas>("IncentiveCanvas", incentivePopUp.gameObject);
		incentivePopUp.panel = Add<Image>("IncentivePanel", incentivePopUp.canvas.gameObject);
		incentivePopUp.popUpBox = Child("MessageBox", incentivePopUp.canvas.gameObject);
		incentivePopUp.details = Add<Text>("IncentiveDetails", incentivePopUp.popUpBox);
		incentivePopUp.characterHolder = Child("CharacterHolder", incentivePopUp.popUpBox);
		incentivePopUp.buttonTextValue = Add<Text>("ButtonText", incentivePopUp.popUpBox);
		incentivePopUp.coinPopUpBox = Child("CoinBox", incentivePopUp.canvas.gameObject);
		incentivePopUp.watchAd = Child("WatchAd", incentivePopUp.coinPopUpBox);

		Navigation navigation = Root("Navigation").AddComponent<Navigation>();
		navigation.canvas = Add<Canvas>("CoverCanvas", navigation.gameObject);
		navigation.panel = Add<Image>("Cover", navigation.canvas.gameObject);
		// The cover canvas is switched off by itself, so it stays hidden after the final
		// activation until some script sets it active.
		navigation.canvas.gameObject.SetActive(false);

		ScoreManager scoreManager = Root("ScoreManager").AddComponent<ScoreManager>();
		scoreManager.rubyParent = Child("Ruby", scoreManager.gameObject);
		scoreManager.UIGamePlayRuby = Add<Text>("RubyText", scoreManager.rubyParent);
		scoreManager.UIGamePlayScore = Add<Text>("ScoreText", scoreManager.gameObject);

		// Kept in a local because PurchaseManager's iStoreEvents field is set to this component
		// below.
		IStoreEvents iStoreEvents = Root("IStoreEvents").AddComponent<IStoreEvents>();
		Root("IncentiveService").AddComponent<IncentiveService>();
		Root("AdService").AddComponent<AdService>();
		Root("GameManager").AddComponent<GameManager>();

		SoundManager soundManager = Root("SoundManager").AddComponent<SoundManager>();
		soundManager.gameObject.AddComponent<AudioSource>();
		soundManager.popUp = new AudioClip("popUp");
		soundManager.changeItem = new AudioClip("changeItem");
		soundManager.unlock = new AudioClip("unlock");
		soundManager.celebrate = new AudioClip("celebrate");
		soundManager.button = new AudioClip("button");

		Root("Shop").AddComponent<Canvas>();

		PurchaseManager purchaseManager = Root("PurchaseManager").AddComponent<PurchaseManager>();
		purchaseManager.iStoreEvents = iStoreEvents;
		// The locked and unlocked colours are what the example's printer compares a character's
		// material colour against, to print locked or unlocked.
		purchaseManager.lockedColor = new Color(0.3f, 0.3f, 0.3f);
		purchaseManager.unlockedColor = new Color(1, 1, 1);
		purchaseManager.selectedColor = new Color(1, 0.8f, 0);
		purchaseManager.deselectedColor = new Color(0.6f, 0.6f, 0.6f);
		// Slot a holds the prefab named char(a+1), for example slot 0 holds char1; the 22 slots
		// match the 22 character IDs listed in IStoreCredits.
		purchaseManager.itemPrefabs = new GameObject[22];
		for (int a = 0; a < 22; a++)
		{
			// Prefabs: not in the scene until the shop puts them in its scroller.
			ItemInfo info = Root("char" + (a + 1), false).AddComponent<ItemInfo>();
			// The prefab root is its own item parent; the mesh and the locker hang beneath it.
			info.itemParent = info.gameObject;
			info.itemMeshObject = Child("Mesh", info.gameObject);
			info.itemMeshObject.AddComponent<MeshRenderer>();
			info.material = new Material(info.name);
			info.locker = Child("Locker", info.gameObject);
			purchaseManager.itemPrefabs[a] = info.gameObject;
		}

		// The ball wears the first character until another is chosen.
		Root("Ball").AddComponent<Ball>().gameObject.AddComponent<MeshRenderer>().material = purchaseManager.itemPrefabs[0].GetComponent<ItemInfo>().material;

		// GameOver stays hidden during Build, so its OnEnable, which reads ScoreManager.Instance
		// and IncentiveService.Instance, first runs when a script shows it.
		UIGameOver gameOver = Root("GameOver", false).AddComponent<UIGameOver>();
		gameOver.UIGameOverScore = Add<Text>("GameOverScore", gameOver.gameObject);
		gameOver.UIBestScore = Add<Text>("BestScore", gameOver.gameObject);
		gameOver.UIGetCoinWithVideo = Child("VideoCoinBox", gameOver.gameObject);
		gameOver.UICoinBox = Child("FreeGiftBox", gameOver.gameObject);
		gameOver.UICharacterGiftBox = Child("CharacterGiftBox", gameOver.gameObject);
		gameOver.coinParticle = gameOver.gameObject.AddComponent<ParticleSystem>();
		// UI gets GameOver through gameOverPrefab; the object is already in the scene, only
		// inactive.
		Root("UI").AddComponent<UI>().gameOverPrefab = gameOver.gameObject;

		UIFreeGift freeGift = Root("FreeGift", false).AddComponent<UIFreeGift>();
		freeGift.backButton = Child("BackButton", freeGift.gameObject);
		freeGift.tutorial = Child("Tutorial", freeGift.gameObject);
		freeGift.UIGiftBoxHolder = Child("GiftBoxHolder", freeGift.gameObject);
		freeGift.UIGiftBox = Child("GiftBox", freeGift.UIGiftBoxHolder);
		freeGift.UIGiftValue = Add<Text>("GiftValue", freeGift.gameObject);
		freeGift.coinParticleSystem = freeGift.gameObject.AddComponent<ParticleSystem>();
		freeGift.UIGiftBoxAnimator = freeGift.UIGiftBox.AddComponent<Animator>();
		freeGift.UIGiftValueAnimator = freeGift.UIGiftValue.gameObject.AddComponent<Animator>();

		UICharacterGift characterGift = Root("CharacterGift", false).AddComponent<UICharacterGift>();
		characterGift.UIBackButton = Child("BackButton", characterGift.gameObject);
		characterGift.UIUseCoinButton = Child("UseCoinButton", characterGift.gameObject);
		characterGift.UICharacterShowCase = Child("ShowCase", characterGift.gameObject);
		// ShowCase is switched off by itself, so it stays hidden even when CharacterGift is shown,
		// until a script activates it.
		characterGift.UICharacterShowCase.SetActive(false);
		characterGift.UICharacterMeshParent = Child("CharacterMeshParent", characterGift.UICharacterShowCase);
		characterGift.UICar = Child("Car", characterGift.gameObject);
		characterGift.UIGiftBoxHolder = Child("GiftBoxHolder", characterGift.UICar);
		characterGift.UIGiftBox = Child("GiftBox", characterGift.UIGiftBoxHolder);
		characterGift.UIGiftBoxAnimator = characterGift.UIGiftBox.AddComponent<Animator>();
		characterGift.particle = characterGift.gameObject.AddComponent<ParticleSystem>();

		// Roots wake in list order: each root's behaviours get Awake and then OnEnable, then its
		// children's, before the next root starts. An OnEnable that reads the Instance of a root
		// further down the list therefore finds it not yet set.
		roots.ForEach(g => g.SetActive(true));
	}
}
