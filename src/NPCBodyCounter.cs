using UnityEngine;

/// <summary>
/// Counts the foes killed in the mission, keeps MainVariables.progressPercent as the share of foes
/// dead, and ends the mission when the last one dies.
/// </summary>
public class NPCBodyCounter
{
	int deadFoes = 0;

	public void OnNPCDeath(GameObject _npc)
	{
		CharacterMain npc = _npc.GetComponent<CharacterMain>();
		if (npc == null || npc.GetMyFraction() != Fraction.Foe)
			return;
		deadFoes++;

		MainVariables mainvariables = MainInGameLogic.GetInstance().mainvariables;
		// Foes still standing are counted at each death, so foes that join later are included.
		int aliveFoes = 0;
		foreach (I_ThisObjCanGetDamage obj in mainvariables.destroyableObjects.Values)
		{
			if (obj.GetMyFraction() == Fraction.Foe && obj.GetCurrentCharacterState() != CharacterStates.Dead)
				aliveFoes++;
		}
		mainvariables.progressPercent = deadFoes * 100 / (deadFoes + aliveFoes);

		if (aliveFoes < 1)
			MainInGameLogic.GetInstance().AllEnemiesDead();
	}
}
