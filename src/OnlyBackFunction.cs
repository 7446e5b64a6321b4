/*
 * Makes the Escape key press this object's Button, but only for the most recently enabled
 * OnlyBackFunction still active. A static list kept in enable order tracks this.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

[ RequireComponent(typeof(Button))]
public class OnlyBackFunction : MonoBehaviour {

	private static List<OnlyBackFunction> buttonList = new List<OnlyBackFunction>();

	private void OnEnable()
	{
		buttonList.Add(this);
	}

	private void OnDisable()
	{
		buttonList.Remove(this);
	}

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {

			Button button = GetComponent<Button> ();

			// Every instance checks the key each frame, but only the last entry in the list
			// invokes its click.
			if (buttonList.Count > 0 && buttonList [buttonList.Count - 1] == this) {
				button.onClick.Invoke ();
			}
		}
	}
}
