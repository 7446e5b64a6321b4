using UnityEngine;

/// <summary>
/// On the player camera: moves after the anchor given by SetupFollowObject and takes its rotation.
/// </summary>
public class Follower : MonoBehaviour
{
	public float followSpeed = 10f;
	Transform followObject;

	public void SetupFollowObject(GameObject _followObject)
	{
		followObject = _followObject.transform;
	}

	void LateUpdate()
	{
		if (followObject == null)
			return;
		transform.position = Vector3.Lerp(transform.position, followObject.position, followSpeed * Time.deltaTime);
		transform.rotation = followObject.rotation;
	}
}
