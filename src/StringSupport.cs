// The types that ResourceStrings uses to read its hidden strings. By the project's rule they
// keep only the form that compiles: nothing here decodes, and no string resource is written.

[System.Flags]
internal enum CallerFlags
{
	Reflection = 1,
	Unknown = 2,
	External = 4,
	Internal = 8
}

internal static class Clock
{
	public static long GetTimestamp()
	{
		return System.Diagnostics.Stopwatch.GetTimestamp();
	}
}

internal abstract class Enumerator<T>
{
	public abstract bool MoveNext();

	public abstract T Current();

	public abstract void Dispose();
}

internal abstract class Enumerable<T>
{
	public abstract Enumerator<T> GetEnumerator();
}

internal static class Hashing
{
	internal sealed class HashSeed : Enumerable<int>
	{
		public int State;

		public HashSeed(int count)
		{
		}

		public override Enumerator<int> GetEnumerator()
		{
			// The key schedule of the hidden strings is not written here (the project's rule).
			throw new System.NotSupportedException();
		}
	}
}

internal static class CryptoHelper
{
	public static byte[] Decrypt(byte[] key, byte[] data)
	{
		// No decryption is written here (the project's rule).
		throw new System.NotSupportedException();
	}
}
