using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's health bar on the HUD: a Slider whose value is the share of health left.
/// </summary>
public class HealthChange : MonoBehaviour
{
	Slider slider;
	float maxHealth;

	void Awake()
	{
		slider = GetComponent<Slider>();
	}

	public void Initialize(float _maxHealth)
	{
		maxHealth = _maxHealth;
		SetHealthValue(_maxHealth);
	}

	public void SetHealthValue(float _health)
	{
		slider.value = Mathf.Clamp01(_health / maxHealth);
	}
}
