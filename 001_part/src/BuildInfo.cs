// ビルド情報

public static class BuildInfo
{
	/// <summary>
	/// Version string and integer code are compile-time constants, inlined at each use.
	/// </summary>
	public const string bundleVersion		= "2.0.0";
	public const int    bundleVersionCode	= 61;
	public const string companyName			= "MELROLIO Inc.";
	public const string productName			= "ポップイRPG";
}
