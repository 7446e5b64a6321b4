/*
 * Companion version of the character controller that falls unconscious instead of dying outright.
 * On Die it switches to ragdoll, marks itself Inactive, raises a CompanionUnconscious event and
 * starts the base InactiveAction with a 10 s delay and a revive health value. That revive health
 * is computed once the CharacterMain on the same object has finished initializing.
 */
using System.Collections;
using UnityEngine;

public class CompanionCharacterController : RootCharacterController
{
    /// <summary>
    /// Stays 0 until CharacterMain is initialized, after which it holds the same scaled health that
    /// Initialize gives non-hero characters.
    /// </summary>
    private float startHealth;

    protected override void Start()
    {
        base.Start();
        base.StartCoroutine(this.StartProcess());
    }

    private IEnumerator StartProcess()
    {
        CharacterMain charMainComp = base.GetComponent<CharacterMain>();
        while (!charMainComp.amIInitialized)
        {
            yield return new WaitForSeconds(0.1f);
        }
        this.startHealth = MainInGameLogic.GetInstance().HealthLevelMultiplier(charMainComp.CharacterHealth);
        yield break;
    }
    protected override void Update()
    {
        base.Update();
    }

    public override void Die()
    {
        // Only an Active companion can go down, so repeated damage while unconscious doesn't
        // restart the sequence.
        if (this.characterState != CharacterStates.Active)
        {
            return;
        }
        this.TurnRegDoll(true);
        this.SetPlayerState(CharacterStates.Inactive);
        base.StartCoroutine(this.InactiveAction(10f, this.startHealth));
    }

    public override IEnumerator InactiveAction(float persDeadDelay, float reviveHealth)
    {
        EventManager.Invoke(new EventManager.SimpleEvent(EventManager.SimpleEvent.EventType.CompanionUnconscious, base.gameObject, string.Empty));
        // The base routine runs as its own coroutine and keeps going after this wrapper ends 0.1 s
        // later.
        base.StartCoroutine(base.InactiveAction(persDeadDelay, reviveHealth));
        yield return new WaitForSeconds(0.1f);
        yield break;
    }
}
