/*
 * Shows timed messages through one scene instance. The static calls show or hide every configured
 * box whose type matches. A shown box adds its per-frame step to the instance's onUpdate delegate,
 * which Update invokes each frame, and removes it once its countdown runs out. Popup boxes fade
 * their text out, while info boxes stay fully visible until their time ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnScreenMessager : MonoBehaviour {

	[SerializeField] public MessageBoxItem[] mboxItems;
	static Action<float> fg;
	public enum MesswindowType
	{
		none,
		popup,
		info
	}



	[Serializable]
	public class MessageBoxItem
	{
		public Text txtComp;

		public GameObject infoBox;
		public Color TextColor;
		/// <summary>
		/// Remaining life, counting down from 1 to 0; for popups it is also the text alpha.
		/// </summary>
		float _alphaK;
		public MesswindowType mwindowType;
		float duration = 1.0f;
		// Update is called once per frame
		public void OnUpdate (float _deltaTime) {
			if (mwindowType == MesswindowType.popup) {
				if (_alphaK > 0) {
					if (txtComp != null && !txtComp.enabled) {
						txtComp.enabled = true;
					}
					// With duration 2 and 0.5 s per frame, this falls by 0.25 each frame, so the
					// popup is gone after 2 s.
					_alphaK -= _deltaTime / duration;
					if (txtComp != null)
						txtComp.color = new Color (TextColor.r, TextColor.g, TextColor.b, _alphaK);
				} else {

					if (txtComp != null && txtComp.enabled) {
						txtComp.enabled = false;
					}
					if (infoBox != null) {
						infoBox.SetActive (false);
					}

					instance.onUpdate -= OnUpdate;
				}
			} else {
				if (_alphaK > 0) {
					_alphaK -= _deltaTime / duration;
				} else {
					HideMessBox ();
				}
			}
		}
		public void HideMessBox(){
			_alphaK = -1.0f;
			if (txtComp != null && txtComp.enabled) {
				txtComp.enabled = false;
			}
			if (infoBox != null) {
				infoBox.SetActive (false);
			}
			instance.onUpdate -= OnUpdate;
		}
		public void ShowMessBox(string _message, float _duration)
		{
			// Removing first keeps a box that is shown again from being subscribed twice and
			// stepping twice per frame.
			instance.onUpdate -= OnUpdate;
			instance.onUpdate += OnUpdate;
			if (txtComp != null) {
				txtComp.enabled = true;
				txtComp.text = _message;
			}
			if (infoBox != null) {
				infoBox.SetActive (true);
				infoBox.GetComponentInChildren<Text> ().text = _message;
						Debug.Log(infoBox.GetComponentInChildren<Text> ().font.ToString ());
			}
			duration = _duration;
			_alphaK = 1.0f;
		}
	}

	private Color TextColor;
	private Text txtComp;

	public float minAlpha,maxAlpha=1.0f;
	void Awake () {
		// Only the first messager to awaken becomes the target of the static calls.
		if (instance == null) {
			instance = this;
		}
	}
	static OnScreenMessager instance = null;


	void Start () {
		
	}
	public static void HideMessageBox(MesswindowType messType) {
		foreach (MessageBoxItem mMessageBoxItem in instance.mboxItems) {
			if(messType == mMessageBoxItem.mwindowType)
			{
				mMessageBoxItem.HideMessBox ();
			}
		}
	}
	public static void MessageToScreen(string _msg, MesswindowType messType,float duration = 1)
	{
		foreach (MessageBoxItem mMessageBoxItem in instance.mboxItems) {
			if(messType == mMessageBoxItem.mwindowType)
			{
				mMessageBoxItem.ShowMessBox (_msg,duration);
			}
		}

	}

	Action<float> onUpdate = delegate(float deltaTime) {};
	void Update ()
	{
		// Unscaled time keeps countdowns running even when Time.timeScale is 0.
		onUpdate (Time.unscaledDeltaTime);

	}
}
