/*
 * Moves the camera's field of view toward 25 degrees while aiming and toward 60 otherwise, at 70
 * degrees per second. Nothing moves until SetFovAngle has set the camera and a target.
 */
using UnityEngine;
using Service;

public class MainCameraLogic : MonoBehaviour {
	
	Camera cam;
	float targetFovalue;
	MinMax fovAngle = new MinMax(25f, 60f);

	public void SetFovAngle(bool _aiming){
		cam = GetComponent<Camera>();
		targetFovalue = _aiming?fovAngle.min:fovAngle.max;
	}
	
	void FixedUpdate () {
		if (cam == null || this.targetFovalue == 0f || cam.fieldOfView == this.targetFovalue)
			return;
		
		float currentFov = cam.fieldOfView;
		float aimSpeed 	 = (fovAngle.max - fovAngle.min)*2f;
		aimSpeed		 = currentFov<targetFovalue?aimSpeed:aimSpeed*(-1);

		currentFov 		+= aimSpeed * Time.fixedDeltaTime;
		// The target is always one of the two bounds, so clamping lands exactly on it, and that
		// equality stops later updates.
		currentFov		 = Mathf.Clamp(currentFov, fovAngle.min, fovAngle.max);
		cam.fieldOfView  = currentFov;
	}
	
	
}
