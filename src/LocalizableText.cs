using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the text of its key, in the current language, into the Text on the same object. A
/// nonlocalizabletext, once set, is shown as it is instead.
/// </summary>
public class LocalizableText : MonoBehaviour {

	public string key = string.Empty;

	string literalText;
	public string nonlocalizabletext {
		get { return literalText; }
		set {
			literalText = value;
			Localize ();
		}
	}

	void OnEnable () {
		Localize ();
	}

	public void Localize () {
		Text text = GetComponent<Text> ();
		if (string.IsNullOrEmpty (literalText))
			text.text = Localization.value (key, string.Empty);
		else
			text.text = literalText;
	}
}
