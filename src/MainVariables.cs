using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Per-mission state shared by the scripts of the level: weapon abilities, everything that can
/// be damaged, the cover zones and the mission progress.
/// </summary>
public class MainVariables
{
	public WeaponsAbilitiesSet weaponAbilitiesSet;
	public Dictionary<GameObject, I_ThisObjCanGetDamage> destroyableObjects = new Dictionary<GameObject, I_ThisObjCanGetDamage>();
	public Dictionary<GameObject, HideZone> HideZones = new Dictionary<GameObject, HideZone>();
	public int progressPercent = 0;

	[XmlRoot("WeaponsAbilitiesSet")]
	public class WeaponsAbilitiesSet
	{
		[XmlElement("Weapon")]
		public List<Weapon.Abilities> weapons = new List<Weapon.Abilities>();

		public static WeaponsAbilitiesSet LoadFromXML(TextAsset _xml)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(WeaponsAbilitiesSet));
			using (StringReader reader = new StringReader(_xml.text))
			{
				return serializer.Deserialize(reader) as WeaponsAbilitiesSet;
			}
		}

		/// <summary>
		/// Names match without case. A missing weapon runs _notFound and returns null.
		/// </summary>
		public Weapon.Abilities GetAbilities(string _inGameWeaponName, Action _notFound = null)
		{
			Weapon.Abilities result = weapons.Find(a => a.name.ToLower() == _inGameWeaponName.ToLower());
			if (result == null && _notFound != null)
				_notFound();
			return result;
		}
	}
}
