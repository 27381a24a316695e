// client only constants (prefixes for distinguishing between test and production
// version on a device)
public static class BuildSettings
{
    // alphaTest / productive
    public const string ProductName = "Monsu"; 

	// devMonsu_alphaTest / Monster (later Monsu)
    public const string DevProductName = "DevMonsu";

    /// <summary>
    /// Const values are copied into every assembly that uses them when it is built.
    /// </summary>
    public const string BundleIdSuffix = "monster"; 
}
