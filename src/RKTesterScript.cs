/*
 * Provides debug keyboard shortcuts during play: damaging the player, changing weapon ammo,
 * forcing AllEnemiesDead or CharacterDead, saving game data, switching to the aim controller, and
 * fetching state objects before a log line. The tester object survives scene loads and logs an
 * error every frame while the static stopFlag is set. TesterAction wraps a delegate for a later
 * Run.
 */
using UnityEngine;
using Debug = Service.Debug;

class TesterAction
{
    System.Action delayedAction;
    public TesterAction(System.Action doit)
    {
        delayedAction = doit;
    }


    public void Run()
    {
        delayedAction();
    }
}

/// <summary>
/// Класс для отладки
/// </summary>
public class RKTesterScript : MonoBehaviour {
    public static bool stopFlag = false;
    bool state;
    string tststrRes = string.Empty;
    ScriptForDebug sc;
    TesterAction testerAction;

	void Start () {
 
        string tststr = "Teststr";
        DontDestroyOnLoad(this.gameObject);
	    // Each call to Run appends "Teststr" again, so the result grows by seven characters per
	    // call.
	    testerAction = new TesterAction(() =>
	        {
	            tststrRes += tststr;

	        });

    }

	void Update () {
	    if (stopFlag)
	    {
	        Debug.LogError("paused in tester",false);
	    }

		if (Input.GetKeyDown(KeyCode.F1))
		{
			// Deals 3000 damage to the player through its damage interface, passing a null second
			// argument.
			MainController.instance.GetPlayer().GetComponent<I_ThisObjCanGetDamage>().GetDamage(3000, null, false);
		}
		if (Input.GetKeyDown(KeyCode.F2))
		{
			var charM = MainController.instance.GetPlayer().GetComponent<CharacterMain>();
			var wrs = charM.characterWeaponsSet.weaponResources;
			foreach (var wr in wrs)
			{
				// Names are matched exactly. The silencer becomes available and bought with
				// allHavingrounds 5, while the gun gets allHavingrounds 0 and rounds 2.
				if (wr.inGameWeaponName == "silencer")
				{
					wr.isAvailable = true;
					wr.isBought = true;
					wr.allHavingrounds = 5;
				}

				if (wr.inGameWeaponName == "gun")
				{
					wr.allHavingrounds = 0;
					wr.rounds = 2;
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.F3))
		{
		    MainInGameLogic.GetInstance().AllEnemiesDead();
		}

		if (Input.GetKeyDown (KeyCode.F4)) {
            MainInGameLogic.GetInstance().CharacterDead();
        }
		if (Input.GetKeyDown (KeyCode.F9)) {
			// Writes the current postBox game data through GameDataFileWork.
			new Service.GameDataFileWork().SaveGameData(MainProcessLogic.instance.postBox.gameData);
		}
		if (Input.GetKeyDown (KeyCode.Tab)) {
			MainController.instance.ControllerValueChange(MainController.ControllerType.Aim, null);
		}
        if (Input.GetKeyDown(KeyCode.F10))
        {
                NPCBodyCounter npcBody = EventManager.Instance.NpcBodyCounter;
                GameData gameData = MainProcessLogic.instance.postBox.gameData;
                IngameMoneyWeaponsData ingameMoneyData = MainInGameLogic.GetInstance().cachedGameData;
                CharacterMain characterMain = MainController.instance.GetPlayer().GetComponent<CharacterMain>();

            Debug.Log("Tester is Active");
        }
    }

    /// <summary>
    /// Clears the achievements and adds three targets, with counts 4, 1 and 1 and values 100, 200
    /// and 400, then sets the level completion bonus to 1500.
    /// </summary>
    void SetAchievement()
    {
        GameData gameData = MainProcessLogic.instance.postBox.gameData;
        gameData.ClearAchievements();
        gameData.AddTargetAchievement(MainInGameLogic.WhatToDoAchievement.DoKills, 4, "Убей врагов", 100);
        gameData.AddTargetAchievement(MainInGameLogic.WhatToDoAchievement.KillFromHide, 1, "Убей из укрытия", 200);
        gameData.AddTargetAchievement(MainInGameLogic.WhatToDoAchievement.KillWithGun, 1, "Убей пистолетом", 400);
        gameData.bonusLevelComplete = 1500;
    }

    void TurnMap(bool state)
    {
        // Finds the GameObject named Main, then searches its hierarchy for MapPanels before
        // toggling it.
        GameObject mapPanels = Extensions.SearchHierarchyForChild(GameObject.Find("Main").transform, "MapPanels", true).gameObject;
        mapPanels.SetActive(state);
    }
}
