/*
 * Holds a working copy of the player's money, gang, grenade and weapon data during a level. It is
 * built from GameData at the start, and SaveToGameData writes it back and saves the file. Weapon
 * entries are new Weapon objects, so ammo and purchase changes made in play leave GameData
 * untouched until the save. Weapon names passed in are translated with DataTransferGateway before
 * the dictionary lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;
using Debug = Service.Debug;

public class IngameMoneyWeaponsData {
	public int softMoneyAmountReceivedInlevel;
	public int softMoneyAmount;
	public int hardMoneyAmount;
    public int gangSelected;
    public int gangAmmount;
	/// <summary>
	/// These hold the grenade counts at level start: all owned, and the number carried into the
	/// level. SaveToGameData uses their difference to work out the new total.
	/// </summary>
	private int allHavingGrenades;
	private int inPackGrenades;

	public Dictionary<string,GameData.Weapon> weapons;

	public IngameMoneyWeaponsData(){}

	public IngameMoneyWeaponsData(GameData _gameData){
		this.softMoneyAmount	= _gameData.getSoftMoneyAmount ();
		this.softMoneyAmountReceivedInlevel = 0;
        this.gangSelected = _gameData.gangSelected;
        this.gangAmmount = _gameData.gangAmount;
		this.inPackGrenades		= _gameData.grenadeSelected;
		this.allHavingGrenades	= _gameData.grenadeAmount;

		this.hardMoneyAmount	= _gameData.getHardMoneyAmount ();

		this.weapons = new Dictionary<string,GameData.Weapon> ();
		foreach (var item in _gameData.weapons) {
			this.weapons.Add ((item.Key.Clone () as string), new GameData.Weapon (item.Value.name, item.Value.isBought, item.Value.ammo));
		}
	}

	public void SetNewRoundsValue( string weaponName, int rounds){
		string itemXMLName = DataTransferGateway.WeaponNameTransfer (weaponName, DataTransferGateway.TransferDirection.GameToMenu);
		// Throws KeyNotFoundException if the translated name is not a key in weapons.
		weapons [itemXMLName].ammo = rounds;
	}

	public void SetBoughtWeapon(string weaponName, bool bought){
		string itemXMLName = DataTransferGateway.WeaponNameTransfer (weaponName, DataTransferGateway.TransferDirection.GameToMenu);
		weapons [itemXMLName].isBought = bought;
	}

	public void SaveToGameData(GameData _gameData){
		Debug.Log ("Progress was saved to gamedata", true);
		_gameData.setSoftMoneyAmount (this.softMoneyAmount);
		_gameData.setHardMoneyAmount (this.hardMoneyAmount);
        _gameData.gangSelected = this.gangSelected;
        _gameData.gangAmount = this.gangAmmount;

		// From here on, GameData and this object share the same dictionary instance.
		_gameData.weapons = this.weapons;
		
		string itemXMLName = DataTransferGateway.WeaponNameTransfer ("throwweapon", DataTransferGateway.TransferDirection.GameToMenu);
		// The current grenade ammo is read from the cachedGameData of the current MainInGameLogic,
		// not from this instance.
		int nowGrenades = MainInGameLogic.GetInstance().cachedGameData.weapons[itemXMLName].ammo;
		_gameData.grenadeSelected = nowGrenades;
		// For example, with 10 owned, 3 carried in and 1 left, the total is 10 - 3 + 1 = 8. A
		// negative result is clamped to 0 on the next line.
		_gameData.grenadeAmount = this.allHavingGrenades - this.inPackGrenades + nowGrenades;
		_gameData.grenadeAmount = _gameData.grenadeAmount < 0 ? 0 : _gameData.grenadeAmount;
		new Service.GameDataFileWork ().SaveGameData (_gameData);
	}
}
