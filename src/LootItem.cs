using UnityEngine;

/// <summary>
/// Dropped loot with a trigger collider. Money (SetMoneyCount) goes to the mission's soft money; a
/// weapon drop (weaponName, the in-game name) adds one clip to the hero's reserve of that weapon.
/// </summary>
public class LootItem : MonoBehaviour
{
	public string weaponName;
	int moneyCount = 0;

	public void SetMoneyCount(int _moneyCount)
	{
		moneyCount = _moneyCount;
	}

	void OnTriggerEnter(Collider other)
	{
		CharacterMain hero = other.GetComponent<CharacterMain>();
		if (hero == null || hero.myType != CharacterType.MainHero)
			return;
		PickUp(hero);
	}

	void PickUp(CharacterMain _hero)
	{
		MainInGameLogic logic = MainInGameLogic.GetInstance();
		IngameMoneyWeaponsData data = logic.cachedGameData;
		if (moneyCount > 0)
		{
			data.softMoneyAmount += moneyCount;
			data.softMoneyAmountReceivedInlevel += moneyCount;
		}
		else
		{
			Weapon.WeaponResource ammo = _hero.characterWeaponsSet.GetAmmo(weaponName);
			ammo.allHavingrounds += logic.mainvariables.weaponAbilitiesSet.GetAbilities(weaponName).clipVol;
			// The saved total is clip plus reserve, as WeaponBase keeps it.
			data.SetNewRoundsValue(weaponName, ammo.rounds + ammo.allHavingrounds);
			MainController.instance.RenewRoundsDiplaying();
		}
		logic.lootManager.RemoveLootItem(this);
		Destroy(gameObject);
	}
}
