/*
 * Defines a trigger component that fires a virtual Activation hook, either after a fixed delay or
 * when a matching collider enters. Subclasses override Activation to act. When timer is positive
 * the component is timer-driven only and ignores colliders. When timer is zero or less it fires on
 * contact: first by the entering object's trigger type, otherwise by the character's fraction.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventTrigger : MonoBehaviour
{

    public enum ActivationType
    {
        notDefined,
    }

    [System.Serializable]
    public class StartWaveTrigger : UnityEvent<ActivationData>
    {
    }


    public class ActivationData
    {
        public GameObject adObject;
        public object Data;
        public EventTrigger.ActivationType type;
    }


    public float timer;
    public ObjectTriggerType targetTriggerType;
    public Fraction fraction;

    public StartWaveTrigger ActivationEvent;
    private float startTime;

    public int possibleTriggerSwitch = 1;

    // Use this for initialization
    protected virtual void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Example: with startTime 10 and timer 3, this fires once Time.time passes 13. Nothing
        // here clears the timer, so Activation then runs on every later frame.
        if ((timer > 0) && (startTime + timer < Time.time))
        {
            Activation();
        }
    }

    protected virtual void OnTriggerEnter(Collider c)
    {
        if (timer > 0) return;

        // A collider that reports a trigger type is judged only by that type. The fraction check
        // below is skipped for it, even when the type does not match.
        I_GetObjectTriggerType triggerTypeSource = c.GetComponent<I_GetObjectTriggerType>();
        if (triggerTypeSource != null)
        {
            if (triggerTypeSource.GetTriggerType() == targetTriggerType)
            {
                Activation();
            }
        }
        else
        {
            CharacterMain character = c.GetComponent<CharacterMain>();
            // Colliders with neither component are ignored.
            if (!character) return;

            if (fraction == character.GetMyFraction())
            {
                Activation();
            }
        }
    }

    protected virtual void Activation()
    {
    }


}
