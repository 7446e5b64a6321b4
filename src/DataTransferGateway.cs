using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Translates weapon names between the menu (GameData keys) and the mission (prefabs, abilities
/// XML).
/// </summary>
public static class DataTransferGateway {

	public enum TransferDirection
	{
		MenuToGame,
		GameToMenu
	}

	static Dictionary<string, string> menuToGame = new Dictionary<string, string> () {
		{"pistol", "gun"},
		{"silencer", "silencer"},
		{"tes9", "tes9"},
		{"uzi", "uzi"},
		{"m16", "m16"},
		{"ak47", "ak47"},
		{"rifle", "rifle"},
		{"shotgun", "shotgun"},
		{"grenade", "throwweapon"},
		{"rocket", "rocketlauncher"}
	};

	static Dictionary<string, string> gameToMenu = menuToGame.ToDictionary (pair => pair.Value, pair => pair.Key);

	// In-game names may come from Weapon.weaponTypes.ToString() ("shotGun"), so they are matched
	// in lower case.
	public static string WeaponNameTransfer(string _name, TransferDirection _direction){
		if (_direction == TransferDirection.MenuToGame)
			return menuToGame [_name];
		return gameToMenu [_name.ToLower ()];
	}
}
