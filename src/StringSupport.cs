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

internal static class Hashing
{
	internal sealed class HashSeed : System.Collections.Generic.IEnumerable<int>
	{
		public int State;

		public HashSeed(int count)
		{
		}

		System.Collections.Generic.IEnumerator<int> System.Collections.Generic.IEnumerable<int>.GetEnumerator()
		{
			// The key schedule of the hidden strings is not written here (the project's rule).
			throw new System.NotSupportedException();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<int>)this).GetEnumerator();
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
