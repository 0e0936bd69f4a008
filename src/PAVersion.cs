/// <summary>
/// Holds the build's version and build-date strings as fixed static fields.
/// </summary>
public static class PAVersion
{
	public static readonly string version = "2.0.10.19";

	public static readonly string builddate = "1/31/2018 6:57:31 PM";
}
