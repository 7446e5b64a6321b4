using UnityEngine;

/// <summary>
/// Drives a character's Animator through its parameters: MoveX/MoveY (-1, 0, 1), the triggers
/// Shoot, Reload, Throw, ShowWeapon, HideWeapon and GetUp, and Hiding with HideType for cover.
/// Weapons subscribe to OnLateUpdate to follow the posed bones after animation.
/// </summary>
public class AnimationController : MonoBehaviour
{
	const float GET_UP_TIME = 1.5f;

	public System.Action OnLateUpdate = () => {};

	Animator animator;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
	}

	void LateUpdate()
	{
		OnLateUpdate();
	}

	public void MoveAnimation(Vector3 _moveDirection)
	{
		animator.SetFloat("MoveX", _moveDirection.x);
		animator.SetFloat("MoveY", _moveDirection.y);
	}

	public void ShootAnimation()
	{
		animator.SetTrigger("Shoot");
	}

	public void ReloadAnimation()
	{
		animator.SetTrigger("Reload");
	}

	public void Throw()
	{
		animator.SetTrigger("Throw");
	}

	public void HideAnimation(HidingPlaceType _hidingPlaceType, bool _hide)
	{
		animator.SetInteger("HideType", (int)_hidingPlaceType);
		animator.SetBool("Hiding", _hide);
	}

	public void ShowWeaponAnimation()
	{
		animator.SetTrigger("ShowWeapon");
	}

	public void HideWeaponAnimation()
	{
		animator.SetTrigger("HideWeapon");
	}

	/// <summary>
	/// Off while the character is a ragdoll, so the physics bones are not overwritten.
	/// </summary>
	public void SetAnimationController(bool _state)
	{
		animator.enabled = _state;
	}

	/// <summary>
	/// Plays the stand-up from the ragdoll and returns how long it takes.
	/// </summary>
	public float GetUp()
	{
		animator.SetTrigger("GetUp");
		return GET_UP_TIME;
	}
}
