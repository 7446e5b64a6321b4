using UnityEngine;

/// <summary>
/// What a bullet hit: the character's root object and the name of the body-part collider.
/// </summary>
public class ShotResult
{
	public GameObject rootGameObject;
	public string hitBodyPart;
}
