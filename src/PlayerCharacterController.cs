using UnityEngine;

/// <summary>
/// The hero's controller, driven by MainController from the on-screen controls. Shots go where
/// the player camera looks, and a killed hero stays whole so that it can be revived.
/// </summary>
public class PlayerCharacterController : RootCharacterController
{
	const float MAX_AIM_DISTANCE = 200f;
	const float CHEST_HEIGHT = 1.5f;

	/// <summary>
	/// Entering or leaving a cover zone lights the hide button up or down.
	/// </summary>
	public override HidingPlaceType possibleHiding
	{
		get
		{
			return base.possibleHiding;
		}
		set
		{
			base.possibleHiding = value;
			MainController.instance.SetControlActive("Hide", true, true);
		}
	}

	public bool playerAiming
	{
		get
		{
			return amIaiming;
		}
		set
		{
			ChangePlayerAimingState(value);
		}
	}

	/// <summary>
	/// The aim point is the first thing under the camera's centre that is not the hero. The ray
	/// starts one unit out from the hero's chest toward it, outside the hero's own colliders.
	/// </summary>
	public override Ray GetFireRay()
	{
		Transform cam = MainController.instance.GetPlayerCamera().transform;
		Vector3 aimPoint = cam.position + cam.forward * MAX_AIM_DISTANCE;
		float minDist = MAX_AIM_DISTANCE;
		foreach (RaycastHit hit in Physics.RaycastAll(new Ray(cam.position, cam.forward), MAX_AIM_DISTANCE, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
		{
			float dist = (hit.point - cam.position).magnitude;
			if (hit.transform.root == transform || dist > minDist)
				continue;
			minDist = dist;
			aimPoint = hit.point;
		}
		Vector3 chest = transform.position + Vector3.up * CHEST_HEIGHT;
		Vector3 direction = (aimPoint - chest).normalized;
		return new Ray(chest + direction, direction);
	}

	/// <summary>
	/// Unlike an NPC, the hero keeps its aim anchor and body and drops no loot: the dead panel
	/// may bring it back through InactiveAction.
	/// </summary>
	public override void Die()
	{
		if (characterState == CharacterStates.Dead)
			return;
		TurnRegDoll(true);
		SetPlayerState(CharacterStates.Dead);
		EventManager.Invoke(new EventManager.SimpleEvent(EventManager.SimpleEvent.EventType.NPC_Death, gameObject));
		OnDie.Invoke();
	}
}
