/*
 * Runs the per-level game state. Start records the start time and builds level data and
 * achievement tracking from the shared GameData. It also loads the weapon abilities set, caches
 * money and weapons, and enables the game controls. AllEnemiesDead awards the completion
 * achievements after one second and shows the win panel. CharacterDead shows the death panel after
 * two seconds and turns the controls off. Other code reaches the instance through GetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Service;
using Debug = Service.Debug;

public class MainInGameLogic : MonoBehaviour {
	/// <summary>
	/// The numbers in the comments are the enum values, and KillBoss follows as 15.
	/// </summary>
	public enum WhatToDoAchievement
	{
		none							, // 0
		DoKills							, // 1
		CompleteLevel					, // 2
		CompleteLevelLessThan20Left		, // 3
		CompleteLevelMoreThan80Left		, // 4
		CompleteLevelLessThanTime		, // 5
		DoHeadshots						, // 6
		ExplodeEnemy					, // 7
		ExplodeCars						, // 8
		KillFromHide					, // 9
		KillWithMG						, // 10
		KillWithGun						, // 11
		KillWithRLAtOneTime				, // 12
		KillWithGrenadeAtOneTime		, // 13
		KillWithCarAtOneTime			, // 14
		KillBoss
	}
	
	
	public Achievements mainAchievements;
	LevelData levelData;
	public MainVariables mainvariables;
	/// <summary>
	/// Set only at the end of Initialize.
	/// </summary>
	public bool Initialized = false;
	
	public float startLevelTime;
	public int reviveUsedCount = 0;
	
	
	public LootManager lootManager;
	public  IngameMoneyWeaponsData cachedGameData;
	
	void Start () {
		startLevelTime = Time.time;
		
		Initialize ();
		
		
	}
	
	void Update () {
		
	}
	
	
	public void Initialize() {
		mainvariables = new MainVariables ();
		lootManager = new LootManager ();



		// Builds levelData and mainAchievements, which HealthLevelMultiplier and AllEnemiesDead
		// use later.
		CapInit ();
		
		// The weapon ability set comes from an XML resource. If the load fails, the error is
		// logged and the set stays empty.
		ResourceManager.ItemResponse response = ResourceManager.instance.GetResource ("config/WeaponsAbilitiesSet", (string msg ) => { 
            Debug.LogError( msg, false);
        });
		TextAsset abilitiesAsset = response.data.GetObject () as TextAsset;
		mainvariables.weaponAbilitiesSet = abilitiesAsset != null ? MainVariables.WeaponsAbilitiesSet.LoadFromXML (abilitiesAsset) : new MainVariables.WeaponsAbilitiesSet ();
		
		LoadGameData();
		
		InGameControls controls = new InGameControls();
		controls.TurnGameControlls(true);
		
		controls.TurnOffAllNonPlayablePanels();
		
		
		StartAfterInitialize();
		Initialized = true;
	}
	
	void CapInit () {
        levelData = new LevelData ();
		// The level value used for health scaling is the difficulty setting.
		levelData.level = MainProcessLogic.instance.postBox.gameData.getDifficultyLevel ();
		levelData.targetAchievements = MainProcessLogic.instance.postBox.gameData.targetAchievements;
		
		
		mainAchievements = new Achievements (levelData.targetAchievements, delegate(WhatToDoAchievement _whatAchieve) {
			
			OnScreenMessager.MessageToScreen( _whatAchieve.ToString () + " is complete", OnScreenMessager.MesswindowType.popup, 1 );
			
		});
	}
	
	public void Shoot ( RootCharacterController Shooter , bool _isGrenade = false  ){
		
		// A grenade throw uses the character's throw weapon, and every other shot uses its current
		// weapon.
		if (_isGrenade) {
			Shooter.gameObject.GetComponent<CharacterMain> ().throwWeapon.Shoot(Shooter);
		}else {
			Shooter.gameObject.GetComponent<CharacterMain> ().currentWeapon.Shoot(Shooter);
		}
		
	}
	
	private void StartAfterInitialize () {
    }
	
	
	IEnumerator InGameLogic () {
		
		while (true) {
			yield return new WaitForSeconds(8f);
		}
		
	}
	
	
	
	public static MainInGameLogic GetInstance(){
		// Returns null when MainProcessLogic has no instance.
		if (MainProcessLogic.instance == null) return null;
		return MainProcessLogic.instance.mainIngameLogicInstance;
	}
	
	public float HealthLevelMultiplier(float _health){
		// Health grows 8% per level above 1. At level 3, 100 becomes 100 * (2 * 0.08 + 1) = 116.
		// Level 1 leaves health unchanged, and level 0 lowers it by 8%.
		return _health*((levelData.level-1)*0.08f+1);
	}
	
	void LoadGameData () {
		cachedGameData = new IngameMoneyWeaponsData (MainProcessLogic.instance.postBox.gameData);
	}
	
	
	/// <summary>
	/// Instantiates the level-complete panel and parents it to the in-game canvas.
	/// </summary>
	void BornWinPanel ( IngameMoneyWeaponsData _toPanelCachedGameData ) {
		GameObject prefab = ResourceManager.instance.GetResourceItemAsObject
            ( "gui/panels/LevelCompletePanel" ) as GameObject;
		Transform rootCanvas = MainProcessLogic.GetMainInGameCanvas();
		GameObject winPanel = Instantiate(prefab);
		winPanel.transform.SetParent (rootCanvas);
	}


    public void AllEnemiesDead()
    {
        StartCoroutine(this.WaitTime(1f, () =>
        {
            mainAchievements.AddOneAchievement(WhatToDoAchievement.CompleteLevel);
            CharacterMain player = MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
            // The two health checks are independent. A ratio of exactly 0.2 or 0.8 earns neither
            // achievement.
            if (player.characterHealth / player.MaxCharacterHealth < 0.2f)
            {
                mainAchievements.AddOneAchievement(WhatToDoAchievement.CompleteLevelLessThan20Left);
            }
            if (player.characterHealth / player.MaxCharacterHealth > 0.8f)
            {
                mainAchievements.AddOneAchievement(WhatToDoAchievement.CompleteLevelMoreThan80Left);
            }
            // Elapsed minutes are compared with the level's target minutes for this achievement.
            float targetMinutes;
            // When the level sets no target time for this achievement, TryGetValue fails and the
            // time check is skipped.
            if (levelData.targetAchievements.TryGetValue(WhatToDoAchievement.CompleteLevelLessThanTime, out targetMinutes) && (Time.time - startLevelTime) / 60 < targetMinutes)
            {
                mainAchievements.AddOneAchievement(WhatToDoAchievement.CompleteLevelLessThanTime);
            }
            BornWinPanel(cachedGameData);
        }, TimeType.RealTime));
    }

    public void WavesComplete()
	{
    }

    public void CharacterDead()
	{
		StartCoroutine (CharacterDie ());
		
		GameData gd = MainProcessLogic.instance.postBox.gameData;
	}
	
	IEnumerator CharacterDie () {
		yield return new WaitForSeconds (2f);
		
		GameObject prefab 		=	ResourceManager.instance.GetResourceItemAsObject
            ( "gui/panels/deadpanel" ) as GameObject;
		Transform rootCanvas  	= 	MainProcessLogic.GetMainInGameCanvas();
		GameObject diePanel 	= 	Instantiate(prefab);
		diePanel.transform.SetParent (rootCanvas);
		RectTransform panelRect 		= 	diePanel.GetComponent<RectTransform>();
		
		// Zeroing the position and both offsets makes the panel exactly fill the area its anchors
		// define.
		panelRect.anchoredPosition 	= 	Vector2.zero;
		panelRect.offsetMin 			= 	Vector2.zero;
		panelRect.offsetMax 			= 	Vector2.zero;
		
		InGameControls controls = 	new InGameControls();
		controls.TurnGameControlls(false);
	}
	
	
	
	
	/// <summary>
	/// Tracks progress for each achievement in currentAchievements against the targets given at
	/// construction, which is the same dictionary as GameData's targetAchievements.
	/// OnAchieveComplete fires when a value reaches its target. CheckAchievements lists every
	/// target that has been met.
	/// </summary>
	public class Achievements {
		
		Dictionary<WhatToDoAchievement,float> currentAchievements;
		Dictionary<WhatToDoAchievement,float> targetAchievements;
		public Action<MainInGameLogic.WhatToDoAchievement> OnAchieveComplete;
		
		public Achievements(Dictionary<WhatToDoAchievement,float> _targetAchievements, Action<MainInGameLogic.WhatToDoAchievement> _action ){
			currentAchievements = new Dictionary<WhatToDoAchievement,float>();
			targetAchievements = _targetAchievements;
			this.OnAchieveComplete += _action;
		}
		
		public WhatToDoAchievement[] GetTargetAchievements(){
			return targetAchievements.Keys.ToArray();
		}
		
		public float GetcurrentAchievementValue(WhatToDoAchievement _what){
			if ( currentAchievements.ContainsKey(_what) ) return currentAchievements[_what];
			return 0;
		}
		
		private void DispayItemAchievement(WhatToDoAchievement _item){
			string str = string.Empty;
			// Only headshots and kills from hiding show an extra popup. No popup is shown if the
			// localized text is empty.
			switch (_item) {
			case WhatToDoAchievement.DoHeadshots: 
				str = "HEADSHOT !";
				break;
			case WhatToDoAchievement.KillFromHide: 
				str = Localization.value("killfromhide", string.Empty);
				break;
			default: break;
			}
			
			if (!string.IsNullOrEmpty (str)) {
				OnScreenMessager.MessageToScreen (str, OnScreenMessager.MesswindowType.popup, 2f);
			}
		}
		
		public void SetcurrentAchievementValue (WhatToDoAchievement _item, float value) {
			DispayItemAchievement(_item);
			// Completion fires once, on the value that reaches or passes the target.
			float previous = GetcurrentAchievementValue(_item);
			if (!currentAchievements.ContainsKey(_item)) currentAchievements.Add( _item , value); else currentAchievements[_item] = value;
			// For example, with a target of 5, going from 3 to 6 fires the callback. A later set
			// to 7 does not, because the previous value is already 6.
			if (targetAchievements.ContainsKey(_item) && previous < targetAchievements[_item] && targetAchievements[_item] <= value) 
				if(OnAchieveComplete!=null)
					OnAchieveComplete(_item);
		}
		
		
		public void AddOneAchievement(WhatToDoAchievement _item){
			DispayItemAchievement(_item);
			// Completion fires once, on the increment that reaches the target.
			if (currentAchievements.ContainsKey(_item)) currentAchievements[_item]++; else currentAchievements.Add(_item, 1);
			// This uses equality, so it fires only on the exact increment that hits the target. A
			// fractional target such as 2.5 never matches.
			if (targetAchievements.ContainsKey(_item) && targetAchievements[_item] == currentAchievements[_item]) 
				if(OnAchieveComplete!=null)
					OnAchieveComplete(_item);
		}
		
		
		
		/// <summary>
		/// Returns each target whose current value is at or above it. The inner loop stops at the
		/// first matching key.
		/// </summary>
		public WhatToDoAchievement[] CheckAchievements () {
			
			List<WhatToDoAchievement> ItemList = new List<WhatToDoAchievement>();
			
			foreach (KeyValuePair<WhatToDoAchievement,float> target in targetAchievements) {
				foreach (KeyValuePair<WhatToDoAchievement,float> current in currentAchievements) {
					if (target.Key == current.Key && target.Value <= current.Value ) {
						ItemList.Add(target.Key);
						break;
					}
				}
			}
			
			return ItemList.ToArray();
		}
	}
	
	
	public  class LevelData {
		public int level;
		public Dictionary<WhatToDoAchievement,float> targetAchievements;
		
		
		public LevelData (){}
	}
}
