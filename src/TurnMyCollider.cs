using UnityEngine;

/// <summary>
/// On a character's body-part hit collider (its name, e.g. "headcollider", is the body part).
/// The collider is on while the character is on its feet and off while it is a ragdoll.
/// </summary>
public class TurnMyCollider : MonoBehaviour
{
	public ShotResult GetShotResult()
	{
		return new ShotResult
		{
			rootGameObject = transform.root.gameObject,
			hitBodyPart = gameObject.name
		};
	}

	void TurnCollider(bool _state)
	{
		GetComponent<Collider>().enabled = _state;
	}
}
