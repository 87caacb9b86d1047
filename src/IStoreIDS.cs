/*
 * String constants that name store entries: a bundle id, product ids for ad removal and three coin
 * packs, one in-game currency id, and twenty-two character ids. PurchaseManager and UIFreeGift
 * pass VIRTUAL_CURRENCY to IStore for balance checks and grants, and PurchaseManager passes
 * REMOVE_AD to IStore.Buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class IStoreIDS {

	//Bundle ID
	public const string BUILD_ID = "com.obririx.jump";

		/// <summary>
		/// Each product id starts with a dot and holds no bundle prefix of its own.
		/// </summary>
		public const string REMOVE_AD = ".removead";
		public const string COIN_500 = ".coin_pack_500";
		public const string COIN_1000 = ".coin_pack_1000";
		public const string COIN_5000 = ".coin_pack_5000";

	//In-game currency
	public const string VIRTUAL_CURRENCY = "vc";
	/// <summary>
	/// Character ids run from char1 to char22 with no gaps. The shop code buys and checks
	/// characters by GameObject name, so one of these ids matches an item only when the name is the
	/// same string.
	/// </summary>
	public const string CHARACTER_1 = "char1";
	public const string CHARACTER_2 = "char2";
	public const string CHARACTER_3 = "char3";
	public const string CHARACTER_4 = "char4";
	public const string CHARACTER_5 = "char5";
	public const string CHARACTER_6 = "char6";
	public const string CHARACTER_7 = "char7";
	public const string CHARACTER_8 = "char8";
	public const string CHARACTER_9 = "char9";
	public const string CHARACTER_10 = "char10";
	public const string CHARACTER_11 = "char11";
	public const string CHARACTER_12 = "char12";
	public const string CHARACTER_13 = "char13";
	public const string CHARACTER_14 = "char14";
	public const string CHARACTER_15 = "char15";
	public const string CHARACTER_16 = "char16";
	public const string CHARACTER_17 = "char17";
	public const string CHARACTER_18 = "char18";
	public const string CHARACTER_19 = "char19";
	public const string CHARACTER_20 = "char20";
	public const string CHARACTER_21 = "char21";
	public const string CHARACTER_22 = "char22";
}
