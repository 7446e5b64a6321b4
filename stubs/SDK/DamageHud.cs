// Stand-in for the damage-indicator HUD asset: damage events, the HUD that keeps the last hit, and direction indicators.
using System.Collections.Generic;
using UnityEngine;

public class bl_DamageInfo
{
    public float Damage;
    public GameObject Sender;

    public bl_DamageInfo(float damage)
    {
        Damage = damage;
    }
}

public static class bl_DamageDelegate
{
    public delegate void DamageEvent(bl_DamageInfo info);
    public static event DamageEvent OnDamage;

    public static void OnDamageEvent(bl_DamageInfo info)
    {
        if (OnDamage != null)
            OnDamage(info);
    }
}

public static class bl_IndicatorUtils
{
    public delegate void IndicatorEvent(GameObject sender);
    public static event IndicatorEvent OnNewIndicator;

    public static void SetIndicator(GameObject sender)
    {
        if (OnNewIndicator != null)
            OnNewIndicator(sender);
    }
}

// Keeps the player's health as the HUD shows it and the last damage taken.
public class bl_HudDamageManager : MonoBehaviour
{
    public float MaxHealth = 100f;
    public float Health = 100f;
    public bl_DamageInfo LastDamage;

    void OnEnable()
    {
        bl_DamageDelegate.OnDamage += OnDamage;
    }

    void OnDisable()
    {
        bl_DamageDelegate.OnDamage -= OnDamage;
    }

    public void SetMaxHealth(float maxHealth)
    {
        MaxHealth = maxHealth;
        Health = maxHealth;
    }

    void OnDamage(bl_DamageInfo info)
    {
        LastDamage = info;
        Health = Mathf.Max(Health - info.Damage, 0f);
    }
}

// Shows, for ShowTime seconds, an indicator per attacker: the angle (degrees, clockwise from the
// player's forward) towards where the attacker is.
public class bl_IndicatorManager : MonoBehaviour
{
    public class Indicator
    {
        public GameObject Sender;
        public float Angle;
        public float TimeLeft;
    }

    public float ShowTime = 2f;
    public Transform Player;
    public List<Indicator> Indicators = new List<Indicator>();

    void OnEnable()
    {
        bl_IndicatorUtils.OnNewIndicator += OnNewIndicator;
    }

    void OnDisable()
    {
        bl_IndicatorUtils.OnNewIndicator -= OnNewIndicator;
    }

    public void SetPlayer(Transform player)
    {
        Player = player;
    }

    void OnNewIndicator(GameObject sender)
    {
        Indicator indicator = Indicators.Find(i => i.Sender == sender);
        if (indicator == null)
        {
            indicator = new Indicator { Sender = sender };
            Indicators.Add(indicator);
        }
        indicator.TimeLeft = ShowTime;
        UpdateAngle(indicator);
    }

    void Update()
    {
        for (int i = Indicators.Count - 1; i >= 0; i--)
        {
            Indicator indicator = Indicators[i];
            indicator.TimeLeft -= Time.deltaTime;
            if (indicator.TimeLeft <= 0f || indicator.Sender == null)
                Indicators.RemoveAt(i);
            else
                UpdateAngle(indicator);
        }
    }

    void UpdateAngle(Indicator indicator)
    {
        if (Player == null || indicator.Sender == null)
            return;
        Vector3 direction = indicator.Sender.transform.position - Player.position;
        direction.y = 0f;
        Vector3 forward = Player.forward;
        forward.y = 0f;
        indicator.Angle = Mathf.Atan2(Vector3.Dot(Vector3.up, Vector3.Cross(forward, direction)), Vector3.Dot(forward, direction)) * Mathf.Rad2Deg;
    }
}
