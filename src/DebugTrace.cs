/// <summary>
/// Calls to Log are kept only in DEBUG builds, and its body does nothing.
/// </summary>
internal sealed class DebugTrace
{
	[System.Diagnostics.Conditional("DEBUG")]
	public static void Log(string message)
	{
	}
}
