/*
 * Runs the menu tutorial as a fixed sequence of steps, one for each TutorialState value in
 * declaration order. tutorialStart enables the tutorial and shows the current step, which is
 * ZoneCaptured by default. The click handlers then advance TutorialTypeNumber, cast it back to
 * tutorialState and call stateChanged. stateChanged dispatches to the step method, which toggles
 * overlays, blockers, arrows and button enabled states and attaches UIBringToFront to the
 * highlighted objects. Each step method assumes the previous step's objects are still in the state
 * that step left them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTutorialView : MonoBehaviour
{
    public bool isTutorial;
    public GameObject topBarBackButton;

    public LevelObject level2;
    public LevelObject level1;

    public GameObject playBlock;
    public GameObject topBarBlock;
    public GameObject lockSprite;

    public GameObject levelSelectionTutorialPanel;
    public GameObject briefingTutorialPanel;

    public GameObject levelArrorSprite;
    public GameObject levelPlayArrowSprite;

    public GameObject levelsParent;
    public GameObject rightPanelParent;

    public GameObject ammoArrow;

    public GameObject  tutorialAmmoBlock;

    public Button pistolButtonPrev;
    public Button pistolButtonNext;
    public Button pistolGetMore;

    public GameObject pistolParent;

    /// <summary>
    /// Set once the ammo handler has advanced a step, so later ammo clicks do nothing.
    /// </summary>
    bool ammoClicked;


    public GameObject gangArrow;
    public GameObject gangParent;

    public Button gangButtonPrev;
    public Button gangButtonNext;
    public Button gangMore;

    /// <summary>
    /// Same one-shot guard for the gang handler.
    /// </summary>
    bool gangClicked;

    public TutorialState tutorialState = new TutorialState();

    public GameObject playArrow;
    public GameObject playButton;

    public GameObject tutorialCaptured;
    public GameObject tutorialZoneSelect;
    public GameObject tutorialBriefing;
    public GameObject tutorialAmmo;
    public GameObject tutorialGang;
    public GameObject tutorialPlay;

    public GameObject levelSelectBlocker;
    public GameObject levelCapturedBlocker;

    /// <summary>
    /// Index of the current step, kept in step with tutorialState through the casts below.
    /// </summary>
    int TutorialTypeNumber = 0;

    /// <summary>
    /// Seven enum values minus one gives 6, the index of FinalPlay, so steps cannot advance past
    /// the last one.
    /// </summary>
    int numberOfTutorialTypes = System.Enum.GetValues (typeof(TutorialState)).Length - 1;

    public enum TutorialState {
        ZoneCaptured,
        NewZoneSelect,
        PlayZone,
        PrepareBriefing,
        AmmoPickup,
        GangPickup,
        FinalPlay
    }

    public void Start ()
    {
    }

    public void tutorialStart ()
    {
        // Does not reset TutorialTypeNumber; it only enables advancing and shows whatever step is
        // current.
        isTutorial = true;
        stateChanged ();
    }

    //function for activating tutorial on every click
    public void tutorialClicked ()
    {
        // Example: at PrepareBriefing (3) a click moves to AmmoPickup (4). At FinalPlay (6) the
        // check fails and nothing happens.
        if (TutorialTypeNumber < numberOfTutorialTypes && isTutorial == true) {
            TutorialTypeNumber += 1;
            tutorialState = (TutorialState)TutorialTypeNumber;
            stateChanged ();
        }
    }

    //activates new tutorial only first time
    public void tutorialClickedAmmo ()
    {


        // Advances from whichever step is current, not only from AmmoPickup, but only the first
        // time this handler passes its checks.
        if (TutorialTypeNumber < numberOfTutorialTypes && ammoClicked == false && isTutorial == true) {
            ammoClicked = true;
            TutorialTypeNumber += 1;
            tutorialState = (TutorialState)TutorialTypeNumber;
            stateChanged ();
        }



    }

    //activates new tutorial only first time
    public void tutorialClickedGang ()
    {


        if (TutorialTypeNumber < numberOfTutorialTypes && gangClicked == false && isTutorial == true) {
            gangClicked = true;
            TutorialTypeNumber += 1;
            tutorialState = (TutorialState)TutorialTypeNumber;
            stateChanged ();
        }
    }

    public void hideRedArrows ()
    {
        levelPlayArrowSprite.SetActive (false);
        levelArrorSprite.SetActive (false);
    }

    public void showPlayArrow ()
    {
        levelPlayArrowSprite.SetActive (true);
    }



    //Logic pack for every tutorial type from activating to deactvating
    public void zoneCaptured ()
    {
        levelCapturedBlocker.SetActive (true);
        tutorialCaptured.SetActive (true);

        topBarBlock.SetActive (true);

        // Level 2 is shown disabled, locked and unclickable while the captured-zone message is up.
        level2.GetComponent<Image> ().raycastTarget = false;
        levelSelectionTutorialPanel.gameObject.SetActive (true);

        lockSprite.SetActive (true);

        level2.setDisabled ();
    }

    public void newZoneSelect ()
    {

        // Swaps the captured-zone blocker for the level-select blocker and unlocks level 2.
        levelCapturedBlocker.SetActive (false);

        levelSelectBlocker.SetActive (true);
        tutorialCaptured.SetActive (false);
        tutorialZoneSelect.SetActive (true);

        level2.setEnabled ();

        lockSprite.GetComponent<Animator> ().enabled = true;
        level1.isEnabled = false;

        // The tutorial panel stops catching raycasts and its button is disabled.
        levelSelectionTutorialPanel.GetComponent<Image> ().raycastTarget = false;
        levelSelectionTutorialPanel.GetComponent<Button> ().enabled = false;

        level2.gameObject.AddComponent<UIBringToFront> ();

        levelArrorSprite.SetActive (true);
    }

    public void playZone ()
    {
        levelSelectBlocker.SetActive (false);
        tutorialZoneSelect.SetActive (false);
        lockSprite.SetActive (false);
        // Level 2 stops taking clicks again once it has been chosen, and the play blocker and play
        // arrow take over.
        level2.GetComponent<Image> ().raycastTarget = false;

        playBlock.SetActive (true);

        levelArrorSprite.SetActive (false);
        levelPlayArrowSprite.SetActive (true);
    }

    public void prepareBriefing ()
    {
        tutorialBriefing.SetActive (true);
        // Each call adds another UIBringToFront component; the step methods are normally reached
        // once each.
        tutorialBriefing.AddComponent <UIBringToFront> ();
        briefingTutorialPanel.SetActive (true);
    }

    public void ammoPickup ()
    {
        tutorialBriefing.SetActive (false);
        tutorialAmmo.SetActive (true);

        tutorialAmmo.AddComponent <UIBringToFront> ();

        ammoArrow.SetActive (true);

        // The briefing panel's button is disabled, and so are the pistol's prev, next and get-more
        // buttons.
        briefingTutorialPanel.GetComponent<Button> ().enabled = false;


        tutorialAmmoBlock.SetActive (true);

        pistolButtonPrev.GetComponent<Button> ().enabled = false;
        pistolButtonNext.GetComponent<Button> ().enabled = false;
        pistolGetMore.GetComponent<Button> ().enabled = false;

        pistolParent.AddComponent<UIBringToFront> ();
    }

    public void gangPickup ()
    {
        tutorialAmmo.SetActive (false);
        tutorialGang.SetActive (true);

        tutorialGang.AddComponent <UIBringToFront> ();

        ammoArrow.SetActive (false);
        gangArrow.SetActive (true);

        // Re-enables the pistol buttons that ammoPickup disabled, then disables the gang buttons.
        pistolGetMore.GetComponent<Button> ().enabled = true;
        pistolButtonPrev.GetComponent<Button> ().enabled = true;
        pistolButtonNext.GetComponent<Button> ().enabled = true;

        gangButtonNext.enabled = false;
        gangButtonPrev.enabled = false;
        gangMore.enabled = false;

        gangParent.AddComponent<UIBringToFront> ();

    }

    public void finalPlay ()
    {
        tutorialGang.SetActive (false);
        tutorialPlay.SetActive (true);

        tutorialPlay.AddComponent <UIBringToFront> ();

        gangArrow.SetActive (false);
        playArrow.SetActive (true);


        // Prev and next come back, but the get-more button stays disabled through the last step.
        gangButtonNext.enabled = true;
        gangButtonPrev.enabled = true;
        gangMore.enabled = false;

        playButton.AddComponent<UIBringToFront> ();
    }


    private void stateChanged ()
    {
        //method for changing tutorial types 
        switch (tutorialState) {
        // Every enum value has a case, so each value of TutorialTypeNumber from 0 to 6 maps to
        // exactly one step method.
        case TutorialState.ZoneCaptured:
            zoneCaptured ();
            break;
        case TutorialState.NewZoneSelect:
            newZoneSelect ();
            break;
        case TutorialState.PlayZone:
            playZone ();
            break;
        case TutorialState.PrepareBriefing:
            prepareBriefing ();
            break;
        case TutorialState.AmmoPickup:
            ammoPickup ();
            break;
        case TutorialState.GangPickup:
            gangPickup ();
            break;
        case TutorialState.FinalPlay:
            finalPlay ();
            break;
        }
    }

    void Update ()
    {

    }
}
