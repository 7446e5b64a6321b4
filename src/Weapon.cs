using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Weapon data shared by WeaponBase and the characters: states, names, abilities read from the
/// xml config, and the rounds each character holds.
/// </summary>
public class Weapon
{
	public enum State
	{
		Normal,
		Reloading,
		Replacing
	}

	public enum weaponTypes
	{
		none,
		gun,
		silencer,
		tes9,
		uzi,
		m16,
		ak47,
		rifle,
		shotGun,
		throwweapon,
		rocketlauncher
	}

	public enum WeaponSpecType
	{
		Normal,
		Special
	}

	/// <summary>
	/// One entry of config/WeaponsAbilitiesSet, keyed by the in-game weapon name.
	/// </summary>
	public class Abilities
	{
		[XmlAttribute]
		public string name;
		[XmlAttribute]
		public float damage;
		[XmlAttribute]
		public float accuracyNorm;
		[XmlAttribute]
		public float accuracyAimed;
		[XmlAttribute]
		public int clipVol;
		[XmlAttribute]
		public float shotSpeed;
		[XmlAttribute]
		public WeaponSpecType weaponType;
	}

	/// <summary>
	/// A weapon in a character's hands: rounds is the loaded clip, allHavingrounds the reserve.
	/// </summary>
	public class WeaponResource
	{
		public string menuWeaponName;
		public string inGameWeaponName;
		public weaponTypes type;
		public bool isHaveAbilities;
		public bool isBought;
		public bool isAvailable;
		public int rounds;
		public int allHavingrounds;

		public bool IsWeaponCanBeUsed()
		{
			return isHaveAbilities && isBought && isAvailable;
		}
	}

	public class WeaponResourceSet
	{
		public List<WeaponResource> weaponResources = new List<WeaponResource>();

		public void Add(WeaponResource _weaponResource)
		{
			weaponResources.Add(_weaponResource);
		}

		/// <summary>
		/// Names match without case; null when the character has no such weapon.
		/// </summary>
		public WeaponResource GetAmmo(string _inGameWeaponName)
		{
			return weaponResources.Find(wr => wr.inGameWeaponName.ToLower() == _inGameWeaponName.ToLower());
		}
	}
}
