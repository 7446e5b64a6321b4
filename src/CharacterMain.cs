/*
 * Holds a character's health, faction and weapons, keeps it listed in the game's dictionary of
 * damageable objects, and turns incoming damage into HUD updates, kill achievements and the
 * controller's Die call. Start polls every 0.1 s until MainInGameLogic exists and reports
 * Initialized, then Initialize hooks death events, sets starting health and, after a 0.2 s
 * game-time wait, builds the weapon set: the main hero's comes from saved game data, an NPC's from
 * a fixed list. GetDamage, AddHealth and SetHealth all write through the characterHealth property.
 * The nested HealthBar resizes a world-space bar and, through the onUpdate delegate that Update
 * calls every frame, turns it to face the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = Service.Debug;

public class CharacterMain : MonoBehaviour, I_ThisObjCanGetDamage, I_GetObjectTriggerType
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public System.Action<CharacterMain> OnDieCharacterEvent;
    [System.NonSerialized]
    public string myWaveName;
    public float accuracy;
    /// <summary>
    /// Backing field for the live health in characterHealth; it starts at 100 without going through
    /// the setter, so no HealthBar exists until the first assignment.
    /// </summary>
    private float _characterHealth;
    public float MaxCharacterHealth;
    public bool amIInitialized;
    [System.NonSerialized]
    public WeaponBase currentWeapon;
    [System.NonSerialized]
    public WeaponBase throwWeapon;
    public CharacterType myType;
    public Fraction myFraction;
    public RootCharacterController cachedCharacterController;
    private Rigidbody rb;
    private HealthChange healthChange;
    private HealthBar healthBar;
    /// <summary>
    /// Invoked every frame by Update; HealthBar appends its OnUpdate here through a ref parameter.
    /// </summary>
    private Action onUpdate;
    [HideInInspector]
    public float CharacterHealth;
    public string startNPCWeapon;

    /// <summary>
    /// The first assignment creates the HealthBar with the assigned value as its maximum. Later
    /// assignments only resize the bar. If no "healthBar" child exists, the bar stays inert.
    /// </summary>
    public float characterHealth
    {
        get
        {
            return this._characterHealth;
        }
        set
        {
            this._characterHealth = value;
            if (this.healthBar == null)
            {
                this.healthBar = new HealthBar(value, base.transform.FindChild("healthBar"), MainController.instance.GetPlayerCamera().transform, ref this.onUpdate);
            }
            else
            {
                this.healthBar.SetHealth(value);
            }
        }
    }

    /// <summary>
    /// Set only inside the delayed callbacks in Initialize, so it is null until about 0.2 s of game
    /// time after initialization.
    /// </summary>
    public Weapon.WeaponResourceSet characterWeaponsSet { get; private set; }

    public CharacterMain()
    {
        this.OnDieCharacterEvent = delegate (CharacterMain character)
        {
        };
        this.myWaveName = string.Empty;
        this._characterHealth = 100f;
        this.onUpdate = delegate ()
        {
        };
        this.CharacterHealth = 100f;
        // Starting weapon resource path, used by both the hero and NPC branches of Initialize;
        // "gun" is used when it is null.
        this.startNPCWeapon = "weaponprefabs/gun";
    }

    /// <summary>
    /// Character type is checked before faction, so the main hero always reports MainHero even
    /// though Initialize sets its faction to Friendly.
    /// </summary>
    public ObjectTriggerType GetTriggerType()
    {
        if (this.myType == CharacterType.MainHero)
        {
            return ObjectTriggerType.MainHero;
        }
        if (this.myFraction == Fraction.Friendly)
        {
            return ObjectTriggerType.Friendly;
        }
        if (this.myFraction == Fraction.Foe)
        {
            return ObjectTriggerType.Foe;
        }
        if (this.myFraction == Fraction.Neutral)
        {
            return ObjectTriggerType.Neutral;
        }
        return ObjectTriggerType.none;
    }

    private void Start()
    {
        base.StartCoroutine(this.StartProcess());
    }

    private IEnumerator StartProcess()
    {
        do
        {
            // Polls until the game logic exists and has finished its own setup, because Initialize
            // reads its variables, health multiplier and cached data.
            yield return new WaitForSeconds(0.1f);
        }
        while (MainInGameLogic.GetInstance() == null || !MainInGameLogic.GetInstance().Initialized);
        this.Initialize();
        yield break;
    }

    public virtual void OnEnable()
    {
        // ImOn does nothing while MainInGameLogic is absent, which is why Initialize registers the
        // object again at its end.
        this.ImOn();
    }

    public virtual void OnDisable()
    {
        this.ImOff();
    }

    public virtual void OnDestroy()
    {
        this.ImOff();
    }

    private void Update()
    {
        this.onUpdate();
    }

    private void ImOn()
    {
        if (MainInGameLogic.GetInstance() == null)
        {
            return;
        }
        // The dictionary is keyed by GameObject; the ContainsKey guard keeps a repeat enable from
        // throwing on a duplicate Add.
        Dictionary<GameObject, I_ThisObjCanGetDamage> destroyableObjects = MainInGameLogic.GetInstance().mainvariables.destroyableObjects;
        if (!destroyableObjects.ContainsKey(base.gameObject))
        {
            destroyableObjects.Add(base.gameObject, this);
        }
    }

    private void ImOff()
    {
        if (MainInGameLogic.GetInstance() != null)
        {
            Dictionary<GameObject, I_ThisObjCanGetDamage> destroyableObjects = MainInGameLogic.GetInstance().mainvariables.destroyableObjects;
            if (destroyableObjects.ContainsKey(base.gameObject))
            {
                destroyableObjects.Remove(base.gameObject);
            }
        }
    }

    public void Initialize()
    {
        // The Rigidbody and controller are taken from the root transform, so this component can
        // sit on a child of the character root.
        this.rb = base.transform.root.GetComponent<Rigidbody>();
        this.cachedCharacterController = base.transform.root.GetComponent<RootCharacterController>();
        // Relays the controller's death to OnDieCharacterEvent, so subscribers receive this
        // CharacterMain.
        this.cachedCharacterController.OnDie = (Action)Delegate.Combine(this.cachedCharacterController.OnDie, new Action(delegate ()
        {
            this.OnDieCharacterEvent(this);
        }));
        this.amIInitialized = true;
        if (this.myType == CharacterType.MainHero)
        {
            // For the hero, death also reports to MainInGameLogic.CharacterDead.
            this.OnDieCharacterEvent = (Action<CharacterMain>)Delegate.Combine(this.OnDieCharacterEvent, new Action<CharacterMain>(delegate (CharacterMain cm)
            {
                MainInGameLogic.GetInstance().CharacterDead();
            }));
        }
        // The hero keeps its configured health; other characters pass it through
        // HealthLevelMultiplier. Since this is the first assignment, the resulting value also
        // becomes the health bar's maximum.
        if (this.myType == CharacterType.MainHero)
        {
            this.characterHealth = this.CharacterHealth;
        }
        else
        {
            this.characterHealth = MainInGameLogic.GetInstance().HealthLevelMultiplier(this.CharacterHealth);
        }
        // Taken after scaling, so SetHealth caps healing at the scaled starting value.
        this.MaxCharacterHealth = this.characterHealth;
        if (this.myType == CharacterType.MainHero)
        {
            try
            {
                // If "DamageHUD" is missing, Find returns null and GetComponent throws; the catch
                // logs the error and setup continues.
                bl_IndicatorManager indicatorManager = GameObject.Find("DamageHUD").GetComponent<bl_IndicatorManager>();
                bl_HudDamageManager hudDamageManager = GameObject.Find("DamageHUD").GetComponent<bl_HudDamageManager>();
                indicatorManager.SetPlayer(base.transform);
                hudDamageManager.SetMaxHealth(this.characterHealth);
            }
            catch
            {
                Debug.LogError("something wrong with setup player to damageHud", true);
            }
            IngameMap.player = base.gameObject.transform;
            this.myFraction = Fraction.Friendly;
            // Hero weapon setup runs after a 0.2 s game-time wait.
            base.StartCoroutine(base.GetComponent<RootCharacterController>().WaitTime(0.2f, delegate
            {
                this.characterWeaponsSet = new Weapon.WeaponResourceSet();
                // Every weapon in the cached game data is considered; menu names are converted to
                // in-game names for the abilities lookup.
                foreach (string menuWeaponName in MainInGameLogic.GetInstance().cachedGameData.weapons.Keys)
                {
                    Weapon.WeaponResource weaponResource = new Weapon.WeaponResource();
                    weaponResource.menuWeaponName = menuWeaponName;
                    weaponResource.inGameWeaponName = DataTransferGateway.WeaponNameTransfer(menuWeaponName, DataTransferGateway.TransferDirection.MenuToGame);
                    weaponResource.type = WeaponBase.GetTypeByWeaponName(weaponResource.menuWeaponName);
                    Weapon.Abilities abilities = MainInGameLogic.GetInstance().mainvariables.weaponAbilitiesSet.GetAbilities(weaponResource.inGameWeaponName, delegate
                    {
                        Debug.Log("Warning: " + weaponResource.type.ToString() + "not found in xml conf data", false, null);
                    });
                    // A weapon with no abilities entry is never added to the set; its resource
                    // object is simply dropped.
                    if (abilities == null)
                    {
                        weaponResource.isHaveAbilities = false;
                    }
                    else
                    {
                        weaponResource.isHaveAbilities = true;
                        weaponResource.isBought = MainInGameLogic.GetInstance().cachedGameData.weapons[weaponResource.menuWeaponName].isBought;
                        weaponResource.isAvailable = MainProcessLogic.instance.postBox.gameData.IsWeaponInSlot(weaponResource.menuWeaponName);
                        // When the player has no selected weapons, the gun is made available as a
                        // fallback.
                        if (MainProcessLogic.instance.postBox.gameData.selectedWeapons.Count < 1 && weaponResource.inGameWeaponName == "gun")
                        {
                            weaponResource.isAvailable = true;
                        }
                        // Splits saved ammo between the clip and the reserve. For example, clipVol
                        // 12 and ammo 50 give 12 rounds and 38 in reserve, while ammo 8 gives 8
                        // rounds and 0 in reserve.
                        int clipVol = abilities.clipVol;
                        int ammo = Mathf.RoundToInt(MainInGameLogic.GetInstance().cachedGameData.weapons[menuWeaponName].ammo);
                        if (clipVol >= ammo)
                        {
                            weaponResource.rounds = ammo;
                            weaponResource.allHavingrounds = 0;
                        }
                        else
                        {
                            weaponResource.rounds = clipVol;
                            weaponResource.allHavingrounds = ammo - weaponResource.rounds;
                        }
                        this.characterWeaponsSet.Add(weaponResource);
                    }
                }
                ReloadController reloadController = MainController.instance.GetController("Reload").GetComponent<ReloadController>();
                string getResourcePath = "gun";
                if (this.startNPCWeapon != null)
                {
                    getResourcePath = this.startNPCWeapon;
                }
                // The requested path goes through the controller's GetAvailableWeapon, and its
                // result is the weapon that is taken.
                getResourcePath = this.cachedCharacterController.GetAvailableWeapon(getResourcePath);
                // The hero's weapon reports its round counts to the reload UI through
                // DisplayRounds.
                base.GetComponent<RootCharacterController>().TakeWeapon(getResourcePath, new Action<int, int>(reloadController.DisplayRounds));
                this.GetHealthChanger().Initialize(this.characterHealth);
                this.InitThrowWeapon();
            }, TimeType.GameTime));
        }
        else
        {
            base.StartCoroutine(base.GetComponent<RootCharacterController>().WaitTime(0.2f, delegate
            {
                Weapon.WeaponResource weaponResource;
                // NPCs always draw from these five types. The abilities lookup uses the
                // lower-cased enum name, while inGameWeaponName stores ToString() as is.
                Weapon.weaponTypes[] npcWeaponTypes = new Weapon.weaponTypes[]
                {
                            Weapon.weaponTypes.gun,
                            Weapon.weaponTypes.uzi,
                            Weapon.weaponTypes.rifle,
                            Weapon.weaponTypes.m16,
                            Weapon.weaponTypes.rocketlauncher
                };
                this.characterWeaponsSet = new Weapon.WeaponResourceSet();
                foreach (Weapon.weaponTypes weaponType in npcWeaponTypes)
                {
                    weaponResource = new Weapon.WeaponResource();
                    string weaponName = weaponType.ToString().ToLower();
                    Weapon.Abilities abilities = MainInGameLogic.GetInstance().mainvariables.weaponAbilitiesSet.GetAbilities(weaponName, delegate
                    {
                        Debug.Log("Warning: " + weaponType.ToString() + "not found in xml conf data", false, null);
                    });
                    if (abilities == null)
                    {
                        weaponResource.isHaveAbilities = false;
                    }
                    else
                    {
                        weaponResource.isHaveAbilities = true;
                        weaponResource.isAvailable = true;
                        weaponResource.isBought = true;
                        weaponResource.isHaveAbilities = true;
                        weaponResource.type = weaponType;
                        weaponResource.inGameWeaponName = weaponResource.type.ToString();
                        weaponResource.menuWeaponName = DataTransferGateway.WeaponNameTransfer(weaponResource.inGameWeaponName, DataTransferGateway.TransferDirection.GameToMenu);
                        weaponResource.rounds = abilities.clipVol;
                        // Each NPC weapon totals 550 rounds. For example, clipVol 30 gives 30 in
                        // the clip and 520 in reserve.
                        weaponResource.allHavingrounds = 550 - weaponResource.rounds;
                        this.characterWeaponsSet.Add(weaponResource);
                    }
                }
                string getResourcePath = "gun";
                if (this.startNPCWeapon != null)
                {
                    getResourcePath = this.startNPCWeapon;
                }
                // Unlike the hero, the NPC takes its path without GetAvailableWeapon and with no
                // round-display callback.
                base.GetComponent<RootCharacterController>().TakeWeapon(getResourcePath, null);
                this.InitThrowWeapon();
                // The AI is initialized only after a weapon and a throw weapon have been taken.
                base.GetComponent<MobAI>().Initialize();
                GameObject markerPrefab = null;
                // Only Foe and Friendly have a marker prefab; any other fraction gets no marker.
                switch (this.myFraction)
                {
                    case Fraction.Foe:
                        markerPrefab = (ResourceManager.instance.GetResourceItemAsObject("prefabs/markers/enemy") as GameObject);
                        break;
                    case Fraction.Friendly:
                        markerPrefab = (ResourceManager.instance.GetResourceItemAsObject("prefabs/markers/ally") as GameObject);
                        break;
                }
                if (markerPrefab == null)
                    return;
                // The marker is spawned at the character's position and told which GameObject to
                // follow through SetupMe.
                GameObject marker = UnityEngine.Object.Instantiate<GameObject>(markerPrefab, base.transform.position, Quaternion.identity);
                marker.GetComponent<EnemyNPCMapMarker>().SetupMe(base.gameObject);
            }, TimeType.GameTime));
        }
        // Repeats the ImOn registration because OnEnable may have run before MainInGameLogic
        // existed.
        Dictionary<GameObject, I_ThisObjCanGetDamage> destroyableObjects = MainInGameLogic.GetInstance().mainvariables.destroyableObjects;
        if (!destroyableObjects.ContainsKey(base.gameObject))
        {
            destroyableObjects.Add(base.gameObject, this);
        }
    }

    /// <summary>
    /// Loads the "weaponprefabs/Throwweapon" prefab and parents it under the "weapon_end" child
    /// without keeping world position, so the prefab's local offsets apply relative to that anchor.
    /// The instance is initialized with abilities looked up by the prefab's weaponName. Only the
    /// hero's throw weapon reports rounds to the ThrowController.
    /// </summary>
    public void InitThrowWeapon()
    {
        string resourcePath = "Throwweapon";
        GameObject throwWeaponPrefab = ResourceManager.instance.GetResource("weaponprefabs/" + resourcePath, null).data.GetObject() as GameObject;
        GameObject weaponAnchor = base.transform.SearchHierarchyForChild("weapon_end", true).gameObject;
        GameObject throwWeaponObject = UnityEngine.Object.Instantiate(throwWeaponPrefab, weaponAnchor.transform, false);
        base.GetComponent<CharacterMain>().throwWeapon = throwWeaponObject.GetComponent<WeaponBase>();
        if (this.myType == CharacterType.MainHero)
        {
            ThrowController throwController = MainController.instance.GetController("Throw").GetComponent<ThrowController>();
            if (throwController == null)
            {
                Debug.LogError("No ThrowController in scene", false);
            }
            throwWeaponObject.GetComponent<WeaponBase>().Initialize(base.gameObject, MainInGameLogic.GetInstance().mainvariables.weaponAbilitiesSet.GetAbilities(throwWeaponPrefab.GetComponent<WeaponBase>().weaponName, null), new Action<int, int>(throwController.DisplayRounds));
        }
        else
        {
            throwWeaponObject.GetComponent<WeaponBase>().Initialize(base.gameObject, MainInGameLogic.GetInstance().mainvariables.weaponAbilitiesSet.GetAbilities(throwWeaponPrefab.GetComponent<WeaponBase>().weaponName, null), null);
        }
    }

    /// <summary>
    /// Searches under the "Main" object on every call. When the HealthBar object or its component
    /// is missing, it logs the error and returns null.
    /// </summary>
    private HealthChange GetHealthChanger()
    {
        Transform healthBarTransform = GameObject.Find("Main").transform.SearchHierarchyForChild("HealthBar", true);
        if (healthBarTransform == null)
        {
            Debug.LogError("No object HealthBar in hierarchy Main", false);
            return null;
        }
        HealthChange healthChanger = healthBarTransform.GetComponent<HealthChange>();
        if (healthChanger == null)
        {
            Debug.LogError("No requested component in HealthBar", false);
            return null;
        }
        return healthChanger;
    }

    /// <summary>
    /// Damage applies before the death check, so one hit can take health below zero; Die is left to
    /// the controller. Only the hit that ends the life counts the kill; later hits on the body don't.
    /// </summary>
    public void GetDamage(float damage, GameObject Sender, bool IsHeadshot = false)
    {
        // Captured before subtracting, so only the hit that moves health from above zero to zero
        // or below triggers the kill.
        bool wasAlive = this.characterHealth > 0f;
        this.characterHealth -= this.CalculateDamage(damage);
        if (this.myType == CharacterType.MainHero)
        {
            // In the first scene the hero's health is floored at half its maximum, so it cannot
            // die there. With max 100 and health 60, a 30 hit gives 30, which is raised back to
            // 50.
            if (Service.MiscMethodes.IsFirstScene() && this.characterHealth < this.MaxCharacterHealth / 2f)
            {
                this.characterHealth = this.MaxCharacterHealth / 2f;
            }
            // The HUD event carries the raw damage, not the CalculateDamage result.
            bl_DamageInfo damageInfo = new bl_DamageInfo(damage);
            damageInfo.Sender = Sender;
            bl_DamageDelegate.OnDamageEvent(damageInfo);
            bl_IndicatorUtils.SetIndicator(Sender);
        }
        if (this.myType == CharacterType.MainHero)
        {
            this.GetHealthChanger().SetHealthValue(this.characterHealth);
        }
        if (wasAlive && this.characterHealth <= 0f)
        {
            this.AddAchievements(Sender, IsHeadshot);
            base.GetComponent<RootCharacterController>().Die();
        }
    }

    /// <summary>
    /// Goes through SetHealth so healing is capped at MaxCharacterHealth; there is no lower bound
    /// and no death check here.
    /// </summary>
    public void AddHealth(float health)
    {
        this.SetHealth(this.characterHealth + health);
    }

    public void SetHealth(float health)
    {
        this.characterHealth = health;
        if (this.characterHealth > this.MaxCharacterHealth)
        {
            this.characterHealth = this.MaxCharacterHealth;
        }
        if (this.myType == CharacterType.MainHero)
        {
            this.GetHealthChanger().SetHealthValue(this.characterHealth);
        }
    }

    /// <summary>
    /// Finds the killing weapon: an Explosive sender's launcher, otherwise a WeaponBase on the
    /// sender. Only kills by a MainHero-owned weapon count. Each matching condition adds its own
    /// achievement, so one kill can count several times.
    /// </summary>
    private void AddAchievements(GameObject _sender, bool isHeadshot)
    {
        if (_sender == null)
        {
            Debug.LogErrorWOPause("Damage sender is null", true);
            return;
        }
        MainInGameLogic.Achievements mainAchievements = MainInGameLogic.GetInstance().mainAchievements;
        Explosive explosive = _sender.GetComponent<Explosive>();
        WeaponBase weaponBase;
        if (explosive == null)
        {
            weaponBase = _sender.GetComponent<WeaponBase>();
        }
        else
        {
            weaponBase = explosive.launcher;
        }
        if (weaponBase.ownerType != CharacterType.MainHero)
        {
            return;
        }
        mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.DoKills);
        if (isHeadshot)
        {
            mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.DoHeadshots);
        }
        if (weaponBase.GetWeaponClassType() == WeaponBase.WeaponClassType.Grenade || weaponBase.GetWeaponClassType() == WeaponBase.WeaponClassType.RocketLauncher)
        {
            mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy);
        }
        if (weaponBase.GetOwner().GetComponent<RootCharacterController>().amIHiding)
        {
            mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.KillFromHide);
        }
        if (weaponBase.GetWeaponClassType() == WeaponBase.WeaponClassType.assaultRifle)
        {
            mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.KillWithMG);
        }
        if (weaponBase.GetWeaponClassType() == WeaponBase.WeaponClassType.Gun)
        {
            mainAchievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.KillWithGun);
        }
        // bodyCount counts kills by this one explosive, and the stored achievement keeps the
        // highest count reached. A rocket killing three enemies moves bodyCount to 1, 2 and then
        // 3, raising the stored value to 3 if it was lower.
        if (explosive)
        {
            explosive.bodyCount++;
            MainInGameLogic.WhatToDoAchievement whatToDoAchievement = MainInGameLogic.WhatToDoAchievement.none;
            if (explosive.launcher.GetWeaponClassType() == WeaponBase.WeaponClassType.RocketLauncher)
            {
                whatToDoAchievement = MainInGameLogic.WhatToDoAchievement.KillWithRLAtOneTime;
            }
            if (explosive.launcher.GetWeaponClassType() == WeaponBase.WeaponClassType.Grenade)
            {
                whatToDoAchievement = MainInGameLogic.WhatToDoAchievement.KillWithGrenadeAtOneTime;
            }
            if (whatToDoAchievement == MainInGameLogic.WhatToDoAchievement.none)
            {
                Debug.LogError("wrong explosive type", true);
            }
            if (mainAchievements.GetcurrentAchievementValue(whatToDoAchievement) < explosive.bodyCount)
            {
                mainAchievements.SetcurrentAchievementValue(whatToDoAchievement, explosive.bodyCount);
            }
        }
    }

    /// <summary>
    /// Returns the damage unchanged.
    /// </summary>
    private float CalculateDamage(float damage)
    {
        return damage;
    }

    public Fraction GetMyFraction()
    {
        return this.myFraction;
    }

    public virtual Vector3 GetCenterOfMass()
    {
        // Aims one unit above the transform's pivot.
        return base.transform.position + Vector3.up * 1f;
    }

    /// <summary>
    /// The returned body comes from the controller's GetActualRigidBody; the cached rb is only
    /// checked to log an error.
    /// </summary>
    public Rigidbody GetRigidBody()
    {
        if (this.rb == null)
        {
            Debug.LogError("No Rb on " + base.gameObject.name, true);
        }
        return this.cachedCharacterController.GetActualRigidBody();
    }

    public CharacterStates GetCurrentCharacterState()
    {
        return this.cachedCharacterController.GetCurrentCharacterState();
    }

    public MonoBehaviour GetScript()
    {
        return this;
    }

    public void AddOneClipToAllWeapons()
    {
    }

    /// <summary>
    /// World-space bar whose first child is scaled on X to show remaining health.
    /// </summary>
    private class HealthBar
    {
        private float maxHealth;
        public Transform healthBarObj;
        private Transform child;
        public Transform cameraTransform;
        private Vector3 startedPosition;

        /// <summary>
        /// When the bar transform is null, the constructor returns before hooking OnUpdate, and
        /// every method then does nothing.
        /// </summary>
        public HealthBar(float _maxHealth, Transform _healthBarObj, Transform _cameraTransform, ref Action refAction)
        {
            this.healthBarObj = _healthBarObj;
            if (this.healthBarObj == null)
            {
                return;
            }
            this.cameraTransform = _cameraTransform;
            this.child = this.healthBarObj.GetChild(0);
            this.maxHealth = _maxHealth;
            this.startedPosition = this.healthBarObj.localPosition;
            refAction = (Action)Delegate.Combine(refAction, new Action(this.OnUpdate));
        }

        public void SetHealth(float _newHealth)
        {
            if (this.healthBarObj == null)
            {
                return;
            }
            // Fill is health over max plus 0.05. With max 100 and health 50 it is 0.55, and the
            // offset below is (0.55 − 1)/2 = −0.225, clamped to [−1, 0], so the shrunken child
            // shifts to one side. At full health the fill is 1.05 and the offset clamps to 0.
            float fillScale = _newHealth / this.maxHealth * 1f + 0.05f;
            // At zero or below, the bar is hidden, and OnUpdate skips inactive bars.
            if (_newHealth <= 0f)
            {
                this.child.transform.localScale = new Vector3(0f, this.child.transform.localScale.y, this.child.transform.localScale.z);
                this.healthBarObj.gameObject.SetActive(false);
            }
            else
            {
                this.healthBarObj.gameObject.SetActive(true);
                this.child.transform.localScale = new Vector3(fillScale, this.child.transform.localScale.y, this.child.transform.localScale.z);
            }
            float fillOffset = Mathf.Clamp((fillScale - 1f) / 2f, -1f, 0f);
            Vector3 localPosition = this.startedPosition + new Vector3(fillOffset * 1f, 0f, 0f);
            this.child.localPosition = localPosition;
        }

        public void OnUpdate()
        {
            if (this.healthBarObj == null)
            {
                return;
            }
            if (!this.healthBarObj.gameObject.activeSelf)
            {
                return;
            }
            // Billboards the bar by pointing its forward axis along the camera-to-bar direction.
            Vector3 lookDirection = this.healthBarObj.position - this.cameraTransform.position;
            Quaternion rotation = Quaternion.LookRotation(lookDirection);
            this.healthBarObj.rotation = rotation;
        }
    }
}
