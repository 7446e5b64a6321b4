using UnityEngine;

/// <summary>
/// Anything that takes hits and explosions; registered in MainVariables.destroyableObjects by its
/// GameObject.
/// </summary>
public interface I_ThisObjCanGetDamage
{
	void GetDamage(float damage, GameObject Sender, bool IsHeadshot = false);
	Fraction GetMyFraction();
	CharacterStates GetCurrentCharacterState();
	Vector3 GetCenterOfMass();
	Rigidbody GetRigidBody();
}
