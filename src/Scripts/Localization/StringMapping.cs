namespace Boomlagoon.Localization
{
	/// <summary>
	/// A localized text of the active language, filled with its parameters.
	/// </summary>
	public delegate string StringMapping(params object[] parameters);
}
