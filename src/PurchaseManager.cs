/*
 * Runs the character shop. It builds a list from the prefabs, tints each item locked or unlocked,
 * shows the items in a snapping scroll view and applies the chosen one to Ball. Ownership comes
 * from IStore.IsPurchased keyed by GameObject name. The last chosen name is kept in PlayerPrefs,
 * and Select, ShowLastSelectedItem and SetLastSavedCharacterToGamePlay all read it. Buying costs a
 * balance check of 100 virtual currency. UnlockRandomCharacter serves the gift box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour {

	public static PurchaseManager Instance;

	/// <summary>
	/// Prefab names act as both store item ids and the saved character name, so renaming a prefab
	/// changes which purchase it matches.
	/// </summary>
	public GameObject[] itemPrefabs;
	public IStoreEvents iStoreEvents;
	private ScrollRectSnap characterScrollRectSnap;
	private const string last_player_saved = "last_player_saved_";
	private GameObject lastSelectedCharacterItem;

	/// <summary>
	/// Filled from itemPrefabs only when it is empty, so a list already set in the inspector is
	/// used as it is.
	/// </summary>
	public List<GameObject> characterLists = new List<GameObject> ();
	public Color lockedColor;
	public Color unlockedColor;
	public Color selectedColor;
	public Color deselectedColor;
	public ItemInfo currentItemInfo;

	void Awake(){
		if (PurchaseManager.Instance == null) {
			PurchaseManager.Instance = this;
		}
	}

	void Start () {
		LoadItems ();
	}

	public void LoadItems(){
		if (characterLists.Count == 0) {
			for (int a = 0, b = itemPrefabs.Length; a < b; a++) {
				this.characterLists.Add (itemPrefabs [a]);
			}
		}
		CheckCharacterItems ();
	}

	public void CheckCharacterItems(){
		for (int a = 0, b = characterLists.Count; a < b; a++) {
			GameObject t = characterLists [a];
			ItemInfo info = t.GetComponent<ItemInfo> ();
			if (IStore.IsPurchased (t.name)) {
				Unlock (info);
			} else {
				Lock (info);
			}
		}
	}

	public List<GameObject> notPurchasedItemList = new List<GameObject>();

	/// <summary>
	/// The snap view must exist before ShowLastSelectedItem reads its panel. padding.x of 100 is
	/// the spacing that GetItemXPos uses per item.
	/// </summary>
	public void ViewItems(Canvas canvas){
		characterScrollRectSnap = ScrollRectSnap.Create (characterLists, canvas, new Vector3 (1, 0.4f, 1));
		characterScrollRectSnap.selectedSize = 1.5f;
		characterScrollRectSnap.padding.x = 100;
		characterScrollRectSnap.gameObject.transform.localRotation = Quaternion.Euler (Vector3.zero);
		characterScrollRectSnap.gameObject.transform.localPosition = Vector3.zero;
		characterScrollRectSnap.OnSelect += OnCharacterSelected;
		CheckCharacterItems ();
		ShowLastSelectedItem ();
	}

	/// <summary>
	/// Repeats of the current item are ignored. On a change, StopAllCoroutines also ends the
	/// previous Rotate spin. The old mesh then eases back to zero rotation over 0.2 s while the new
	/// one starts spinning. The first selection plays no sound.
	/// </summary>
	void OnCharacterSelected (GameObject item){
		if (item != lastSelectedCharacterItem) {
			if (lastSelectedCharacterItem != null) {
				SoundManager.Instance.PlaySound (SoundManager.Instance.changeItem);
				StopAllCoroutines ();
				StartCoroutine(Actions.RotateTo(lastSelectedCharacterItem.GetComponent<ItemInfo> ().itemMeshObject, PV.v_0_0_0, 0.2f));
			}
			this.lastSelectedCharacterItem = item;
			this.StartCoroutine (Rotate(item.GetComponent<ItemInfo>().itemMeshObject));
			Select (item.GetComponent<ItemInfo> ());
		}
	}
		
	/// <summary>
	/// With ignoreBuying left true, an unowned item is only shown and nothing is bought. An owned
	/// item is applied only when it differs from the saved name. A purchase needs a balance of at
	/// least 100, and that is the only cost test made here.
	/// </summary>
	public void Select(ItemInfo info, bool ignoreBuying = true){
		if (IStore.IsPurchased (info.gameObject.name)) {
			if (!IsAlreadySet (info)) {
				Ball.Instance.SetNewCharacter (info.material);
				SetLastItemName (info.gameObject.name);
			}
		} else {
			if (!ignoreBuying) {
				if (IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY) >= 100) {
					IStore.Buy (info.gameObject.name);
					this.Unlock (info);
					SoundManager.Instance.PlaySound (SoundManager.Instance.unlock);
					SetLastItemName (info.gameObject.name);
					Ball.Instance.SetNewCharacter (info.material);
				} else {
					UIPurchase.NotEnoughVC ();
				}
			}
		}
	}

	/// <summary>
	/// Example: a saved item at index 3 with padding 100 puts the panel at x = -300. An unknown
	/// name yields 0, which is the first item's place.
	/// </summary>
	public void ShowLastSelectedItem(){
		string name = GetLastItemName ();
		if (name != string.Empty) {
			Vector3 pos = characterScrollRectSnap.scrollPanel.transform.localPosition;
			pos.x = GetItemXPos (characterScrollRectSnap, name);
			characterScrollRectSnap.scrollPanel.transform.localPosition = pos;
		}
	}

	float GetItemXPos (ScrollRectSnap scrollRectSnap, string id){
		for (int a = 0, b = scrollRectSnap.items.Length; a < b; a++) {
			if (scrollRectSnap.items [a].name == id) {
				return -1 * (a * scrollRectSnap.padding.x);
			}
		}
		return 0;
	}

	/// <summary>
	/// Searches itemPrefabs, not characterLists, and returns null when no prefab has that name,
	/// including an empty saved name.
	/// </summary>
	ItemInfo GetItem(string id){
		for (int a = 0, b = itemPrefabs.Length; a < b; a++) {
			if (itemPrefabs[a].name == id) {
				return itemPrefabs [a].GetComponent<ItemInfo>();
			}
		}
		return null;
	}

	void Lock(ItemInfo info){
		info.material.color = lockedColor;
		info.locker.SetActive (true);
	}

	void Unlock(ItemInfo info){
		info.material.color = unlockedColor;
		info.locker.SetActive (false);
	}

	bool IsAlreadySet(ItemInfo info){
		return info.gameObject.name == GetLastItemName();
	}

	public void SetLastItemName(string id){
		PlayerPrefs.SetString (last_player_saved, id);
	}

	private string GetLastItemName(){
		return PlayerPrefs.GetString (last_player_saved);
	}

	/// <summary>
	/// Spins at 60 degrees per second about world up and never ends by itself. Only
	/// StopAllCoroutines or deactivating this object ends it. A destroyed mesh is skipped, but the
	/// loop keeps running.
	/// </summary>
	IEnumerator Rotate(GameObject g){
		while (true) {
			if (g != null) {
				g.transform.Rotate (Vector3.up * 60 * Time.deltaTime, Space.World);
			}
			yield return null;
		}
	}

	/// <summary>
	/// True when the balance reaches 100 and at least one prefab is unowned. CheckOffer uses this
	/// to show the character gift box.
	/// </summary>
	public bool IsCharacterAvailable(){
		if (IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY) >= 100) {
			for (int a = 0, b = itemPrefabs.Length; a < b; a++) {
				if (!IStore.IsPurchased (itemPrefabs [a].name)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Picks uniformly among the unowned prefabs and buys that one, with no balance check here. It
	/// needs at least one unowned prefab: with none, indexing the empty list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public ItemInfo UnlockRandomCharacter(){
		int rangeMax = itemPrefabs.Length;
			
		notPurchasedItemList.Clear ();
		for (int a = 0; a < rangeMax; a++) {
			if (!IStore.IsPurchased (itemPrefabs [a].name)) {
				notPurchasedItemList.Add (itemPrefabs [a]);
			}
		}
		GameObject g = notPurchasedItemList [UnityEngine.Random.Range (0, notPurchasedItemList.Count)];
		IStore.Buy (g.name);
		return g.GetComponent<ItemInfo> ();
	}

	/// <summary>
	/// Does nothing when no name is saved or the name matches no prefab.
	/// </summary>
	public void SetLastSavedCharacterToGamePlay(){
		ItemInfo item = GetItem (GetLastItemName ());
		if (item != null) {
			Ball.Instance.SetNewCharacter (item.material);
		}
	}

	public void InitializeRestorePurchase()
	{
		iStoreEvents.InitializeRestoreTransactionEvents();
	}

	/// <summary>
	/// The events object is initialized before the restore request is sent.
	/// </summary>
	public void RestorePurchase()
	{
		InitializeRestorePurchase();
		IStore.Restore();
	}

	public void RemoveAd(){
		IStore.Buy (IStoreIDS.REMOVE_AD);
	}

}
