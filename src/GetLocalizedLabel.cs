/// <summary>
/// A label's text in the current language.
/// </summary>
public static class GetLocalizedLabel {

	public static string getLabel(string key){
		return Localization.value (key, string.Empty);
	}
}
