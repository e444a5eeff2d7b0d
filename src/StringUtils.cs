using System.Globalization;
using System.Text.RegularExpressions;

public static class StringUtils {
	public static bool IsEmpty(string text) {
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// "wooden_sign" and "WoodenSign" both give "Wooden Sign".
	/// </summary>
	public static string Titleize(string text) {
		string spaced = Regex.Replace(text, "([a-z0-9])([A-Z])", "$1 $2").Replace('_', ' ');
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(spaced);
	}
}
