/*
 * Drives the pre-mission briefing screen, where the player picks one weapon per slot (secondary,
 * main, special) and how many gang members and grenades to bring. initialize must supply the view,
 * the presenter and the GameData before Start runs, because Start and every handler read and write
 * that shared GameData. Each UI handler changes the local counters or selections, copies them into
 * GameData and saves it through the presenter. Extra ammo, gang members and grenades can be bought
 * with soft or hard currency through modal windows, or earned by watching an Appodeal ad. When an
 * ad callback fires, adWatched grants the reward for whichever purchase type was requested last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Implements both Appodeal listener interfaces so this one object receives the interstitial and
/// non-skippable video callbacks that decide when an ad reward is granted.
/// </summary>
public class BriefingManager : MonoBehaviour, IInterstitialAdListener, INonSkippableVideoAdListener {

	private IMainMenuView view;
	private IMainMenuPresenter presenter;

	public MarketView market;
	private GameData gameData;

	public Color32 weaponAvailableColor, weaponUnavailiableColor;

	/// <summary>
	/// Filled from market.weaponObjects in Start. saveAmmo indexes it by fixed positions, so it is
	/// only usable after Start has run.
	/// </summary>
	private WeaponObject[] weapons;

	public GameObject secondaryBuyButton, mainBuyButton, specialBuyButton;
	public Text softMoneyAmount;
	public Text hardMoneyAmount;
	public Text ammoAmountModalWindow;
	public Text ammoCostModalWindow;



	public Image secondaryWaeaponSlot, mainWaeaponSlot, specialWaeaponSlot;

	/// <summary>
	/// Indices into the three slot arrays. They start at 0, and the slot-pressed handlers keep them
	/// within bounds by wrapping around.
	/// </summary>
	private int secondaryWeaponSelected, mainWeaponSelected, specialWeaponSelected;

	public WeaponObject[] secondaryWeaponArray, mainWeaponArray, specialWeaponArray;

	public Text secondaryWeaponAmmo, mainWeaponAmmo, specialWeaponAmmo;

	public int gangIncreaseAmount, gangCostSoft, gangCostHard;
	public int grenadeIncreaseAmount, grenadeCostSoft, grenadeCostHard;

	/// <summary>
	/// Per-mission caps on how many gang members and grenades can be selected, as opposed to the
	/// overall caps below, which limit how many can be owned.
	/// </summary>
	public int gangAmountMax = 6;
	public int grenadeAmountMax = 15;

	public int gangAmountMaxOverall = 100;
	public int grenadeAmountMaxOverall = 100;

	/// <summary>
	/// Remembers which slot ("secondary", "main" or "special") an ammo ad was requested for, so
	/// adWatched can pick the right weapon when the callback arrives later.
	/// </summary>
	private string ammoAdType;

	public GameObject secondaryWeaponLock, mainWeaponLock, specialWeaponLock;
	public GameObject secondaryWeaponAmmoWindow, mainWeaponAmmoWindow, specialWeaponAmmoWindow;
	public Text gangAmountLabel, grenadesAmountLabel;

	/// <summary>
	/// Local copies of the owned counts, loaded in initialize and written back to GameData whenever
	/// they change.
	/// </summary>
	private int gangAmount = 0;
	private int grenadeAmount = 0;
	/// <summary>
	/// How many gang members and grenades are taken into the mission. They start at 0 on each load
	/// of this screen.
	/// </summary>
	private int gangSelected = 0;
	private int grenadeSelected = 0;

	public Button getMoreGang;
	public Button getMoreGrenades;
	public Button getMoreSecondaryWeaponAmmo;
	public Button getMoreMainWeaponAmmo;
	public Button getMoreSpecialWeaponAmmo;

	public Button gangMinus;
	public Button gangPlus;

	public Button grenadeMinus;
	public Button grenadePlus;

	public int grenadesBuyAmount;
	public int gangBuyAmount;
	public int ammoBuyAmount;

	public BuyGangModalWindow gangBuyModalWindow;
	public BuyGrenadesModalWindow grenadesBuyModalWindow;
	public BuyAmmoModalWindow ammoModalWindow;

	private UnityEngine.Events.UnityAction gangSoftPurchaseAction;
	private UnityEngine.Events.UnityAction gangHardPurchaseAction;

	private UnityEngine.Events.UnityAction ammoSoftPurchaseAction;
	private UnityEngine.Events.UnityAction ammoHardPurchaseAction;

	private UnityEngine.Events.UnityAction grenadeSoftPurchaseAction;
	private UnityEngine.Events.UnityAction grenadeHardPurchaseAction;

	public Text gangBuyAmountLabel;
	public Text grenadeBuyAmountLabel;

	private string purchaseGangType;
	private string purchaseAmmoType;
	private string purchaseGrenadeType;

	public GameObject playButton;

	/// <summary>
	/// Field set by ammoModalWindowActivate and read later by purchaseAmmoSoft when the player
	/// confirms. The same name is used as a local variable in showWeaponDetails, which does not
	/// touch this field.
	/// </summary>
	private WeaponObject selectedWeapon;

	public MenuTutorialView tutorial;
	/// <summary>
	/// Records which reward the pending ad should grant. It is overwritten by each purchase
	/// request, so only the latest request is honoured.
	/// </summary>
	private AdPurchaseType adPurchaseType;

	public enum AdPurchaseType{
		ammo, grenades, gang
	}

	/// <summary>
	/// Reads GameData once from the presenter and copies the owned grenade and gang counts into
	/// local fields before any slot is drawn.
	/// </summary>
	public void initialize(IMainMenuView view, IMainMenuPresenter presenter){
		this.view = view;
		this.presenter = presenter;

		gameData = presenter.getGameData ();
		grenadeAmount = gameData.grenadeAmount;
		gangAmount = gameData.gangAmount;

	}

	/// <summary>
	/// updateView runs before weapons is assigned; none of the slot display methods use that array,
	/// so this order works.
	/// </summary>
	void Start () {
		updateView ();
		weapons = market.weaponObjects;
		// The mission gets the selection shown here.
		gameData.gangSelected = gangSelected;
		gameData.grenadeSelected = grenadeSelected;
		// Initial selections are pushed to GameData and saved immediately, so the mission sees 0
		// gang members and 0 grenades unless the player changes them.
		gameData.setGrenadesAmount ();
		saveSelectedWeapons ();

		// In the tutorial, every owned gang member is selected automatically, even above
		// gangAmountMax. The slot is redrawn and the choice is saved.
		if (tutorial.isTutorial) {
			gangSelected = gameData.gangAmount;
			showGangSlot ();
			gameData.gangSelected = gangSelected;

			saveData ();
		}

	}



	void Update () {
		playButtonCheck ();
	}

	public void setMoneyAmounts(){
		if (softMoneyAmount != null && hardMoneyAmount != null) {
			softMoneyAmount.text = gameData.getSoftMoneyAmount ().ToString ();
			hardMoneyAmount.text = gameData.getHardMoneyAmount ().ToString ();
		}
	}

	public void updateView(){
		setMoneyAmounts ();
		showSecondaryWeaponSlot ();
		showMainWeaponSlot ();
		showSpecialWeaponSlot ();
		showGrenadeSlot ();
		showGangSlot ();
	}

	/// <summary>
	/// Runs every frame through Update. The play button is hidden only when all three slot locks
	/// are active; one usable slot is enough to start.
	/// </summary>
	void playButtonCheck(){
		if (mainWeaponLock.active && secondaryWeaponLock.active &&  specialWeaponLock.active) {
			playButton.SetActive (false);
		} else {
			playButton.SetActive (true);
		}
	}

	/// <summary>
	/// Rebuilds the list from scratch in the order secondary, main, special. Slots whose current
	/// weapon is not bought are left out, including the unbought pistol and uzi, which the
	/// secondary slot still shows as unlocked.
	/// </summary>
	public void saveSelectedWeapons(){
		WeaponObject secondaryWeapon = secondaryWeaponArray [secondaryWeaponSelected];
		WeaponObject mainWeapon = mainWeaponArray [mainWeaponSelected];
		WeaponObject specialWeapon = specialWeaponArray [specialWeaponSelected];

		gameData.selectedWeapons = new List<string> ();

		if (secondaryWeapon.bought) {
			gameData.selectedWeapons.Add (secondaryWeapon.weaponName);
		}

		if (mainWeapon.bought) {
			gameData.selectedWeapons.Add (mainWeapon.weaponName);
		}

		if (specialWeapon.bought) {
			gameData.selectedWeapons.Add (specialWeapon.weaponName);
		}

		saveData ();
	}

	/// <summary>
	/// type must be "secondary", "main" or "special". For any other string the freshly created
	/// WeaponObject is used instead. A bought weapon opens the ammo purchase window, and an
	/// unbought one sends the player to the market with that weapon.
	/// </summary>
	public void showWeaponDetails(string type){

		WeaponObject selectedWeapon = new WeaponObject ();

		if (type == "secondary") {
			selectedWeapon = secondaryWeaponArray [secondaryWeaponSelected];
		}

		if(type == "main"){
			selectedWeapon = mainWeaponArray [mainWeaponSelected];
		}

		if(type == "special"){
			selectedWeapon = specialWeaponArray [specialWeaponSelected];
		}

		if (selectedWeapon.bought) {
			ammoModalWindowActivate (selectedWeapon);
		} else {
			view.marketFromBriefingPressed (selectedWeapon);
		}

	}

	public void showGrenadeSlot(){
		// Plus needs room under both the per-mission cap and the owned count. For example, with 3
		// owned and 3 selected it is disabled even though the cap is 15.
		if (grenadeSelected < grenadeAmountMax && grenadeSelected < grenadeAmount) {
			grenadePlus.interactable = true;
		} else {
			grenadePlus.interactable = false;
		}
		if (grenadeSelected > 0) {
			grenadeMinus.interactable = true;
		} else {
			grenadeMinus.interactable = false;
		}
		// Buying more is only blocked once the owned count reaches the overall cap. The purchase
		// paths themselves do not clamp the amount.
		if (grenadeAmount < grenadeAmountMaxOverall) {
			getMoreGrenades.interactable = true;
		} else {
			getMoreGrenades.interactable = false;
		}

		// Label format is selected/owned, for example "2/10".
		grenadesAmountLabel.text = grenadeSelected.ToString () + "/" + grenadeAmount.ToString();
	}

	/// <summary>
	/// Builds the purchase delegates fresh on each opening. Soft and hard affordability are checked
	/// separately against the current balances, so either button can be enabled on its own.
	/// </summary>
	void gangModalWindowActivate(){
		gangBuyAmountLabel.text = ": "+gangAmount.ToString ();

		gangSoftPurchaseAction = new UnityEngine.Events.UnityAction (purchaseGangSoft);
		gangHardPurchaseAction = new UnityEngine.Events.UnityAction (purchaseGangHard);

		bool doesHaveSoft;
		if (gameData.getSoftMoneyAmount() >= gangCostSoft) {
			doesHaveSoft = true;
		} else {
			doesHaveSoft = false;
		}

		bool doesHaveHard;
		if (gameData.getHardMoneyAmount() >= gangCostHard) {
			doesHaveHard = true;
		} else {
			doesHaveHard = false;
		}
		gangBuyModalWindow.choice3ButtonsCheck (gangSoftPurchaseAction, gangHardPurchaseAction, closePurchaseWindow, doesHaveSoft, doesHaveHard);

	}

	void grenadeModalWindowActivate(){
		grenadeBuyAmountLabel.text = ": "+grenadeAmount.ToString ();
		grenadeSoftPurchaseAction = new UnityEngine.Events.UnityAction (purchaseGrenadeSoft);
		grenadeHardPurchaseAction = new UnityEngine.Events.UnityAction (purchaseGrenadeHard);

		bool doesHaveSoft;
		if (gameData.getSoftMoneyAmount() >= grenadeCostSoft) {
			doesHaveSoft = true;
		} else {
			doesHaveSoft = false;
		}

		bool doesHaveHard;
		if (gameData.getHardMoneyAmount() >= grenadeCostHard) {
			doesHaveHard = true;
		} else {
			doesHaveHard = false;
		}
		grenadesBuyModalWindow.choice3ButtonsCheck (grenadeSoftPurchaseAction, grenadeHardPurchaseAction, closePurchaseWindow, doesHaveSoft, doesHaveHard);

	}

	/// <summary>
	/// Ammo can only be bought with soft currency, so this window gets a two-button choice. The
	/// weapon is kept in the field so purchaseAmmoSoft acts on the same one after the player
	/// confirms.
	/// </summary>
	void ammoModalWindowActivate(WeaponObject weapon){
		selectedWeapon = weapon;
		ammoSoftPurchaseAction = new UnityEngine.Events.UnityAction (purchaseAmmoSoft);

		bool doesHaveSoft;		
		if (gameData.getSoftMoneyAmount() >= selectedWeapon.ammoCostAmount) {
			doesHaveSoft = true;
		} else {
			doesHaveSoft = false;
		}

		ammoCostModalWindow.text = selectedWeapon.ammoCostAmount.ToString ();
		ammoAmountModalWindow.text = selectedWeapon.ammo.ToString ();

		ammoAmountModalWindow.text = weapon.ammo.ToString();
		ammoModalWindow.choice2ButtonsCheck (ammoSoftPurchaseAction, closePurchaseWindow, doesHaveSoft);

	}

	public void buyGangPressed(){
		gangModalWindowActivate ();
	}

	public void buyGrenadePressed(){
		grenadeModalWindowActivate ();
	}

	/// <summary>
	/// Passes the soft cost to changeSoftMoneyValue, then raises the grenade count. updateView
	/// comes last so the balance labels and grenade slot show the new values.
	/// </summary>
	private void purchaseGrenadeSoft(){
			gameData.changeSoftMoneyValue (grenadeCostSoft);
			changeGrenadesAmount ();
			updateView ();
	}

	private void purchaseGrenadeHard(){
			gameData.changeHardMoneyValue (grenadeCostHard);
			changeGrenadesAmount ();
			updateView ();
	}

	/// <summary>
	/// Keeps the local count and GameData.grenadeAmount equal, then saves. The increase is not
	/// checked against grenadeAmountMaxOverall here.
	/// </summary>
	private void changeGrenadesAmount(){
		grenadeAmount += grenadeIncreaseAmount;
		gameData.grenadeAmount = grenadeAmount;
		gameData.setGrenadesAmount ();
		presenter.saveGameData (gameData);
	}

	/// <summary>
	/// The ammo is added on the weapon object itself. saveAmmo then copies all weapon ammo into
	/// GameData before the save, because saveGameData only persists what GameData holds.
	/// </summary>
	private void purchaseAmmoSoft(){
			selectedWeapon.ammo += selectedWeapon.ammoIncreaseAmount;
			gameData.changeSoftMoneyValue (selectedWeapon.ammoCostAmount);
			saveAmmo ();
			presenter.saveGameData (gameData);
			updateView();

	}

	/// <summary>
	/// Currency purchases add gangIncreaseAmount, while the ad reward in adWatched adds
	/// gangBuyAmount; the two can differ.
	/// </summary>
	private void purchaseGangSoft(){
		Debug.Log ("soft purchase");
		gangAmount += gangIncreaseAmount;
		gameData.gangAmount = gangAmount;
		gameData.changeSoftMoneyValue (gangCostSoft);
		presenter.saveGameData (gameData);
		updateView();
	}

	private void purchaseGangHard(){
		Debug.Log ("hard purchase");
		gangAmount += gangIncreaseAmount;
		gameData.gangAmount = gangAmount;
		gameData.changeHardMoneyValue (gangCostHard);
		presenter.saveGameData (gameData);
		updateView();
	}

	private void closePurchaseWindow(){
		Debug.Log ("closed");
	}

	/// <summary>
	/// Only "plus" and "minus" change the selection. Any other string still refreshes, syncs and
	/// saves. There is no bounds check here, so the limits rely on showGrenadeSlot disabling the
	/// buttons at 0 and at the caps.
	/// </summary>
	public void grenadeAmountChanged(string type){
		if (type == "plus") {
			grenadeSelected ++;
		}
		if (type == "minus") {
			grenadeSelected --;
		}

		showGrenadeSlot ();
		gameData.grenadeSelected = grenadeSelected;
		gameData.setGrenadesAmount ();
		saveData ();
	}

	public void showGangSlot(){
		if (gangSelected < gangAmountMax && gangSelected < gangAmount) {
			gangPlus.interactable = true;
		} else {
			gangPlus.interactable = false;
		}
		if (gangSelected > 0) {
			gangMinus.interactable = true;
		} else {
			gangMinus.interactable = false;
		}
		if (gangAmount < gangAmountMaxOverall) {
			getMoreGang.interactable = true;
		} else {
			getMoreGang.interactable = false;
		}

		gangAmountLabel.text = gangSelected.ToString () + "/" + gangAmount.ToString();
	}

	/// <summary>
	/// Same flow as grenadeAmountChanged, except GameData needs no extra setGrenadesAmount call for
	/// gang members.
	/// </summary>
	public void gangAmountChanged(string type){
		if (type == "plus") {
			gangSelected ++;
		}
		if (type == "minus") {
			gangSelected --;
		}

		showGangSlot ();
		gameData.gangSelected = gangSelected;
		saveData ();
	}

	/// <summary>
	/// Sets the reward type before showing the ad, because the reward is granted later from a
	/// callback. Registering this object for both ad types ensures whichever ad plays reports back
	/// here. The result of Appodeal.show is not used.
	/// </summary>
	public void purchaseGrenades(){
		adPurchaseType = AdPurchaseType.grenades;

		Appodeal.setNonSkippableVideoCallbacks (this);
		Appodeal.setInterstitialCallbacks (this);

		if (Appodeal.show (128)) {
			

		}
	}

	public void purchaseGang(){
		adPurchaseType = AdPurchaseType.gang;

		Appodeal.setNonSkippableVideoCallbacks (this);
		Appodeal.setInterstitialCallbacks (this);

		if (Appodeal.show (128)) {


		}
	}

	public void purchaseAmmoAds(string type){
		adPurchaseType = AdPurchaseType.ammo;
		ammoAdType = type;

		Appodeal.setNonSkippableVideoCallbacks (this);
		Appodeal.setInterstitialCallbacks (this);

		if (Appodeal.show (128)) {

		}
	}

	/// <summary>
	/// Called from onInterstitialShown and onNonSkippableVideoFinished. For ammo, the weapon is
	/// chosen by ammoAdType. If that string matches no slot, the increase goes to a new
	/// WeaponObject, and saveAmmo then stores the unchanged array values.
	/// </summary>
	void adWatched(){
		if (adPurchaseType == AdPurchaseType.ammo) {
			WeaponObject weapon = new WeaponObject ();

			if (ammoAdType == "secondary") {
				weapon = secondaryWeaponArray [secondaryWeaponSelected];
			}

			if(ammoAdType == "main"){
				weapon = mainWeaponArray [mainWeaponSelected];
			}

			if(ammoAdType == "special"){
				weapon = specialWeaponArray [specialWeaponSelected];
			}


			weapon.ammo += weapon.ammoIncreaseAmount;

			saveAmmo ();
			presenter.saveGameData (gameData);
			updateView ();
		}

		if (adPurchaseType == AdPurchaseType.gang) {
			// Unlike the currency purchases, this reward path saves without calling updateView, so
			// only the gang slot is redrawn.
			gangAmount += gangBuyAmount;
			showGangSlot ();
			gameData.gangAmount = gangAmount;
			saveData ();
		}

		if (adPurchaseType == AdPurchaseType.grenades) {
			grenadeAmount += grenadesBuyAmount;
			showGrenadeSlot ();
			gameData.grenadeAmount = grenadeAmount;
			saveData ();
		}
	}

	/// <summary>
	/// Adds one ammo increase to the weapon in the given slot and redraws only that slot. No
	/// currency changes here. An unknown type still runs saveAmmo and saves.
	/// </summary>
	public void purchaseWeapon(string type){


		if (type == "secondary") {
			WeaponObject weapon = secondaryWeaponArray [secondaryWeaponSelected];
			weapon.ammo += weapon.ammoIncreaseAmount;
			showSecondaryWeaponSlot ();

		}

		if(type == "main"){
			WeaponObject weapon = mainWeaponArray [mainWeaponSelected];
			weapon.ammo += weapon.ammoIncreaseAmount;
			showMainWeaponSlot ();

		}

		if(type == "special"){
			WeaponObject weapon = specialWeaponArray [specialWeaponSelected];
			weapon.ammo += weapon.ammoIncreaseAmount;
			showSpecialWeaponSlot ();

		}

		saveAmmo ();
		saveData ();
	}

	/// <summary>
	/// Maps array positions to GameData keys by a fixed order, so market.weaponObjects must stay in
	/// that order. The grenade entry stores grenadeSelected, the number taken into the mission, not
	/// the owned count.
	/// </summary>
	void saveAmmo(){
		gameData.weapons ["pistol"].ammo = weapons [0].ammo;
		gameData.weapons ["silencer"].ammo = weapons [1].ammo;
		gameData.weapons ["uzi"].ammo = weapons [2].ammo;
		gameData.weapons ["tes9"].ammo = weapons [3].ammo;
		gameData.weapons ["m16"].ammo = weapons [4].ammo;
		gameData.weapons ["ak47"].ammo = weapons [5].ammo;
		gameData.weapons ["rifle"].ammo = weapons [6].ammo;
		gameData.weapons ["shotgun"].ammo = weapons [7].ammo;
		gameData.weapons ["grenade"].ammo = grenadeSelected;
		gameData.weapons ["rocket"].ammo = weapons [8].ammo;
	}

	void saveData(){
		presenter.saveGameData (gameData);
	}

	/// <summary>
	/// A secondary weapon has three states: bought (unlocked, with ammo shown and more ammo
	/// offered), the unbought pistol or uzi (unlocked but with no ammo window), or locked. All
	/// three still show the weapon's briefing sprite.
	/// </summary>
	void showSecondaryWeaponSlot(){
		WeaponObject weapon = secondaryWeaponArray [secondaryWeaponSelected];
		if (weapon.bought == true) {
			secondaryWaeaponSlot.material.color = weaponAvailableColor;
			getMoreSecondaryWeaponAmmo.gameObject.SetActive (true);
			secondaryWeaponLock.SetActive (false);
			secondaryWeaponAmmoWindow.SetActive (true);
			secondaryWeaponAmmo.text = weapon.ammo.ToString ();
			secondaryWaeaponSlot.sprite = weapon.briefingTexture;
		} else if(weapon.gameObject.name == "pistol" || weapon.gameObject.name == "uzi"){
			secondaryWaeaponSlot.material.color = weaponAvailableColor;
			getMoreSecondaryWeaponAmmo.gameObject.SetActive (false);
			secondaryWeaponLock.SetActive (false);
			secondaryWeaponAmmoWindow.SetActive (false);
			secondaryWaeaponSlot.sprite = weapon.briefingTexture;
		} else {
			secondaryWaeaponSlot.material.color = weaponUnavailiableColor;
			getMoreSecondaryWeaponAmmo.gameObject.SetActive (false);
			secondaryWeaponLock.SetActive (true);
			secondaryWeaponAmmoWindow.SetActive (false);
			secondaryWaeaponSlot.sprite = weapon.briefingTexture;
		}
	}

	void showMainWeaponSlot(){
		WeaponObject weapon = mainWeaponArray [mainWeaponSelected];
		if (weapon.bought == true) {
			mainWaeaponSlot.material.color = weaponAvailableColor;
			getMoreMainWeaponAmmo.gameObject.SetActive (true);
			mainWeaponLock.SetActive (false);
			mainWeaponAmmoWindow.SetActive (true);
			mainWeaponAmmo.text = weapon.ammo.ToString ();
			mainWaeaponSlot.sprite = weapon.briefingTexture;
		} else {
			mainWaeaponSlot.material.color = weaponUnavailiableColor;
			getMoreMainWeaponAmmo.gameObject.SetActive (false);
			mainWeaponLock.SetActive (true);
			mainWeaponAmmoWindow.SetActive (false);
			mainWaeaponSlot.sprite = weapon.briefingTexture;
		}
	}

	void showSpecialWeaponSlot(){
		WeaponObject weapon = specialWeaponArray [specialWeaponSelected];
		if (weapon.bought == true) {
			specialWaeaponSlot.material.color = weaponAvailableColor;
			getMoreSpecialWeaponAmmo.gameObject.SetActive (true);
			specialWeaponLock.SetActive (false);
			specialWeaponAmmoWindow.SetActive (true);
			specialWeaponAmmo.text = weapon.ammo.ToString ();
			specialWaeaponSlot.sprite = weapon.briefingTexture;
		} else {
			specialWaeaponSlot.material.color = weaponUnavailiableColor;
			getMoreSpecialWeaponAmmo.gameObject.SetActive (false);
			specialWeaponLock.SetActive (true);
			specialWeaponAmmoWindow.SetActive (false);
			specialWaeaponSlot.sprite = weapon.briefingTexture;
		}
	}

	/// <summary>
	/// Cycles with wrap-around. For example, with 3 weapons, "next" from index 2 goes to 0 and
	/// "prev" from 0 goes to 2. The new choice is saved at once through saveSelectedWeapons.
	/// </summary>
	public void secondaryWeaponSlotPressed(string value){
		if (value == "next") {
			if (secondaryWeaponSelected < secondaryWeaponArray.Length - 1) {
				secondaryWeaponSelected = secondaryWeaponSelected + 1;
			} else {
				secondaryWeaponSelected = 0;
			}
		}
		if (value == "prev") {
			if (secondaryWeaponSelected > 0) {
				secondaryWeaponSelected = secondaryWeaponSelected - 1;
			} else {
				secondaryWeaponSelected = secondaryWeaponArray.Length - 1;
			}
		}

		showSecondaryWeaponSlot ();
		saveSelectedWeapons ();
	}

	public void mainWeaponSlotPressed(string value){
		if (value == "next") {
			if (mainWeaponSelected < mainWeaponArray.Length - 1) {
				mainWeaponSelected = mainWeaponSelected + 1;
			} else {
				mainWeaponSelected = 0;
			}
		}
		if (value == "prev") {
			if (mainWeaponSelected > 0) {
				mainWeaponSelected = mainWeaponSelected - 1;
			} else {
				mainWeaponSelected = mainWeaponArray.Length - 1;
			}
		}

		showMainWeaponSlot ();
		saveSelectedWeapons ();
	}

	public void specialWeaponSlotPressed(string value){
		if (value == "next") {
			if (specialWeaponSelected < specialWeaponArray.Length - 1) {
				specialWeaponSelected = specialWeaponSelected + 1;
			} else {
				specialWeaponSelected = 0;
			}
		}
		if (value == "prev") {
			if (specialWeaponSelected > 0) {
				specialWeaponSelected = specialWeaponSelected - 1;
			} else {
				specialWeaponSelected = specialWeaponArray.Length - 1;
			}
		}

		showSpecialWeaponSlot ();
		saveSelectedWeapons ();
	}

	public void onInterstitialLoaded ()
	{
	}

	public void onInterstitialFailedToLoad ()
	{
	}

	/// <summary>
	/// The interstitial reward is granted as soon as the ad is shown, not when it is closed.
	/// </summary>
	public void onInterstitialShown ()
	{
		adWatched ();
	}

	public void onInterstitialClosed ()
	{
	}

	public void onInterstitialClicked ()
	{
	}

	public void onNonSkippableVideoLoaded ()
	{
	}

	/// <summary>
	/// If the video cannot load, another ad is requested with a different type value. Because both
	/// callback sets are registered, the reward still depends on which of onInterstitialShown or
	/// onNonSkippableVideoFinished fires.
	/// </summary>
	public void onNonSkippableVideoFailedToLoad ()
	{
		Appodeal.show (1);
	}

	public void onNonSkippableVideoShown ()
	{
	}

	/// <summary>
	/// A non-skippable video grants its reward only once playback finishes.
	/// </summary>
	public void onNonSkippableVideoFinished ()
	{
		adWatched ();
	}

	public void onNonSkippableVideoClosed ()
	{
	}
}
