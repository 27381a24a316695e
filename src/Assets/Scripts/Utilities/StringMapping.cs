/// <summary>
/// A localized text: gives the text of the active language with the parameters filled in.
/// </summary>
public delegate string StringMapping(params object[] parameters);
