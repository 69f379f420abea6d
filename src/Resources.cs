/// <summary>
/// The add-in's string table (Resources.resx). Its names are hidden strings, so it holds no
/// entries here.
/// </summary>
internal static class Resources
{
	private static readonly System.Resources.ResourceManager manager = new System.Resources.ResourceManager("Security.Resources", typeof(Resources).Assembly);

	public static string GetString(string name)
	{
		return manager.GetString(name);
	}
}
