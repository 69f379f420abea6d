internal static partial class ResourceStrings
{
	/// <summary>
	/// Accumulated while the reader is opened, then compared against fixed values in LookupString
	/// to choose between decoding paths.
	/// </summary>
	private static int state;

	/// <summary>
	/// Derived when the reader is opened and reused for later lookups; it mixes into each entry's
	/// position, key bytes and flags.
	/// </summary>
	private static int keySeed;

	/// <summary>
	/// Set by the static constructor from the caller check, then read once and reset to zero when
	/// the reader is first opened.
	/// </summary>
	private static int callerHash;

	private static StringCache cache;

	private static ResourceReader reader;

	private static CallerFlags callerFlags;

	/// <summary>
	/// A fixed per-entry key length read from the header when no shared key is given; a value of -1
	/// makes each entry carry its own length.
	/// </summary>
	private static short keyLength;

	/// <summary>
	/// A single key used for every entry when the header gives a nonzero key size.
	/// </summary>
	private static byte[] sharedKey;

	/// <summary>
	/// The assembly's public key token, or null when the token is empty; when present, its bytes
	/// may be mixed into decoded data.
	/// </summary>
	private static byte[] publicKeyToken;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	static ResourceStrings()
	{
		int seed = -218661580;
		int mask = seed ^ -1927542865;
		cache = new StringCache(seed + -1930166630 ^ mask);
		int depth = 1;
		System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(depth, fNeedFileInfo: false);
		depth--;
		System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(depth);
		int hash = ~-(-~~-~-~(738000324 - seed + mask)) ^ -~~-~-(-~~-~((seed ^ -1614388863) - mask));
		System.Reflection.MethodBase method = stackFrame?.GetMethod();
		if (stackFrame != null)
		{
			hash ^= -~~-(-~-~~(-2052786226 - seed ^ mask));
		}
		System.Type type = method?.DeclaringType;
		if (type == typeof(System.RuntimeMethodHandle))
		{
			hash ^= (-1927544586 ^ seed) - mask + depth;
			callerFlags |= CallerFlags.Reflection;
		}
		else if (type == null)
		{
			hash ^= -~~-~-~-~-~(seed + -1927514249 + mask);
			callerFlags |= CallerFlags.Unknown;
		}
		else if (type.Assembly != typeof(ResourceStrings).Assembly)
		{
			callerFlags |= CallerFlags.External;
			hash ^= (1508020400 ^ seed) - mask;
		}
		else
		{
			callerFlags |= CallerFlags.Internal;
			hash ^= -~~-~-~-~(1930142898 - seed + mask) - depth;
		}
		callerHash += hash;
	}

	/// <summary>
	/// Expands an LZ-style stream in which each flag byte governs the next eight items, lowest bit
	/// first: a set bit means a two-byte back-reference and a clear bit means a literal byte.
	/// </summary>
	private static void Decompress(byte[] source, int sourceIndex, byte[] target)
	{
		int outIndex = 0;
		int flagByte = 0;
		int flagMask = 128;
		int outLength = target.Length;
		while (outIndex < outLength)
		{
			if ((flagMask <<= 1) == 256)
			{
				flagMask = 1;
				flagByte = source[sourceIndex++];
			}
			if ((flagByte & flagMask) != 0)
			{
				// The length is the first byte shifted right by two plus three, and the distance
				// is the low ten bits of both bytes, so the bytes 0x08, 0x05 copy 5 bytes from 5
				// back.
				int runLength = (source[sourceIndex] >> 2) + 3;
				int distance = ((source[sourceIndex] << 8) | source[sourceIndex + 1]) & 0x3FF;
				sourceIndex += 2;
				int copyIndex = outIndex - distance;
				// A distance that reaches before the start of the output ends decompression,
				// leaving the rest of target zero.
				if (copyIndex < 0)
				{
					break;
				}
				// Copying byte by byte lets a distance shorter than the length repeat bytes that
				// were just written.
				while ((--runLength >= 0) && outIndex < outLength)
				{
					target[outIndex++] = target[copyIndex++];
				}
			}
			else
			{
				target[outIndex++] = source[sourceIndex++];
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static string LookupString(int token)
	{
		int seed = -1947218453;
		int mask = seed ^ 1872020689;
		byte[] key;
		int flags;
		string text;
		lock (cache)
		{
			while (true)
			{
				text = cache.Find(token);
				if (text != null)
				{
					return text;
				}
				int keyHash;
				// The first miss, or the first after the reader has been closed, opens the
				// embedded resource whose name is assembled from constants and reads its key
				// header.
				if (reader == null)
				{
					System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
					state |= -1483909325 - seed + mask;
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					int part = 1335682258 ^ seed ^ mask;
					stringBuilder.Append((char)part).Append((char)(part >> 16));
					part = 2022660950 + seed - mask;
					stringBuilder.Append((char)part).Append((char)(part >> 16));
					part = -947985231 - seed + mask;
					stringBuilder.Append((char)(part >> 16)).Append((char)part);
					part = (-1888820012 ^ seed) - mask;
					stringBuilder.Append((char)part).Append((char)(part >> 16));
					part = -948312901 - seed + mask;
					stringBuilder.Append((char)(part >> 16)).Append((char)part);
					part = 1335157979 ^ seed ^ mask;
					stringBuilder.Append((char)(part >> 16)).Append((char)part);
					part = -948509517 - seed + mask;
					stringBuilder.Append((char)part).Append((char)(part >> 16));
					System.IO.Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(stringBuilder.ToString());
					int depth = 1;
					// The caller of this method is classified as in the static constructor, but
					// here the result only alters state.
					System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(depth, fNeedFileInfo: false);
					state ^= seed ^ 1872027031 ^ mask | depth;
					depth--;
					System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(depth);
					System.Reflection.MethodBase method = stackFrame?.GetMethod();
					state ^= depth + (seed + -1886049957 + mask);
					System.Type callerType = method?.DeclaringType;
					if (stackFrame == null)
					{
						state ^= 1886269400 - seed - mask;
					}
					bool suspicious = callerType == typeof(System.RuntimeMethodHandle);
					state ^= 1485519791 + seed ^ mask;
					if (!suspicious)
					{
						suspicious = callerType == null;
						if (suspicious)
						{
							state ^= (seed ^ -1872264526) + mask;
						}
					}
					if (suspicious == (stackTrace != null))
					{
						state = 32 ^ state;
					}
					state ^= 1886056587 - seed - mask | 1 + depth;
					reader = new ResourceReader(manifestResourceStream);
					// A zero key size means there is no shared key, so a key length follows
					// instead.
					short keySize = (short)(reader.ReadInt16() ^ (short)(-~~-~-~-~(-1886079052 + seed ^ mask)));
					if (keySize == 0)
					{
						keyLength = (short)(reader.ReadInt16() ^ (short)(-~~-~-(-~~-~(1886047689 - seed - mask))));
					}
					else
					{
						sharedKey = reader.ReadBytes(keySize);
					}
					System.Reflection.AssemblyName assemblyName;
					try
					{
						assemblyName = executingAssembly.GetName();
					}
					catch
					{
						assemblyName = new System.Reflection.AssemblyName(executingAssembly.FullName);
					}
					publicKeyToken = assemblyName.GetPublicKeyToken();
					if (publicKeyToken != null && publicKeyToken.Length == 0)
					{
						publicKeyToken = null;
					}
					// The key hash mixes callerHash, the low 32 bits of the Stopwatch timestamp
					// and values enumerated from a Hashing.HashSeed, and it becomes keySeed for
					// later lookups.
					keyHash = callerHash;
					callerHash = 0;
					long timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
					keyHash ^= (int)timestamp;
					keyHash ^= (seed ^ -1169793454) + mask;
					int mixed = keyHash;
					int offset = seed + 1485519716 ^ mask;
					Hashing.HashSeed hashSeed = new Hashing.HashSeed(-1485519697 - seed | mask);
					hashSeed.State = mixed;
					System.Collections.Generic.IEnumerator<int> enumerator = ((System.Collections.Generic.IEnumerable<int>)hashSeed).GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							int item = enumerator.Current;
							mixed ^= item - offset;
							offset -= 3 + mixed >> 8;
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					int scaled = mixed * ((-1872050536 ^ seed) + mask) % (1909199554 - seed ^ mask);
					keyHash ^= -~~-~-~-~-~(1787591900 + seed - mask);
					int adjusted = scaled - (seed + 1358897159 + mask) ^ (-1288219714 ^ seed ^ mask);
					keyHash = adjusted + keyHash;
					keySeed = keyHash;
					state = state & (2004141107 - seed ^ mask) ^ (-1872044895 ^ seed) + mask;
					if (((int)callerFlags & -~~-~-~-(-~~(1485519677 + seed - mask))) == 0)
					{
						state = 1886089323 - seed ^ mask;
					}
				}
				else
				{
					keyHash = keySeed;
				}
				// One particular state value returns a fixed three-character string without
				// touching the stream.
				if (state == seed + -1886006123 + mask)
				{
					char[] array = new char[3];
					array[0] = (char)(1886050173 - seed - mask);
					array[1] = '0';
					array[2] = (char)(seed ^ 1872020617 ^ mask);
					return new string(array);
				}
				// The token, combined with the key hash and constants, gives the absolute stream
				// position of the entry.
				int position = token ^ -648376708 + seed - mask ^ keyHash;
				position ^= (seed ^ 181242037) + mask;
				reader.GetStream().Position = position;
				if (sharedKey != null)
				{
					key = sharedKey;
				}
				else
				{
					// When keyLength is -1, each entry begins with its own key length, XORed with
					// its position.
					short length = ((keyLength == -1) ? ((short)(reader.ReadInt16() ^ (-1485542740 - seed ^ mask) ^ position)) : keyLength);
					if (length == 0)
					{
						key = null;
					}
					else
					{
						key = reader.ReadBytes(length);
						for (int i = 0; i != key.Length; i++)
						{
							// Each key byte is XORed with one byte of keySeed chosen by index mod
							// 4, low byte first, so index 5 uses bits 8 to 15.
							key[i] ^= (byte)(keySeed >> ((3 & i) << 3));
						}
					}
				}
				flags = reader.ReadInt32() ^ position ^ -~-~~-(-~-~~(seed + 1722884502 - mask)) ^ keyHash;
				// Any flags value other than the redirect marker ends the loop; the marker means
				// the next four bytes name another token, and the lookup repeats for that token.
				if (flags != (seed ^ -1872020689 | mask))
				{
					break;
				}
				byte[] redirect = reader.ReadBytes(4);
				token = 1648685280 - seed - mask ^ keyHash;
				// The redirect bytes are assembled out of order (byte 2 gives bits 0-7, byte 0
				// bits 8-15, byte 3 bits 16-23 and byte 1 bits 24-31); because token is
				// overwritten, the final string is cached under the redirected token.
				token = (redirect[2] | (redirect[3] << 16) | (redirect[0] << 8) | (redirect[1] << 24)) ^ -token;
			}
			// Three flag bits select ASCII text, skipping the cache and compression, and the
			// masking that follows leaves the encrypted byte count.
			bool isAscii = (flags & (seed ^ -275462959 ^ mask)) != 0;
			bool noCache = (flags & (seed ^ 798278865 ^ mask)) != 0;
			bool compressed = (flags & -948648783 - seed + mask) != 0;
			flags &= -1217084240 - seed + mask;
			byte[] decrypted = CryptoHelper.Decrypt(key, reader.ReadBytes(flags));
			// Depending on whether a token exists and on state, each decrypted byte is XORed with
			// a token byte that cycles over eight and is rotated left by three.
			if ((publicKeyToken != null) != (state != (1483977681 + seed ^ mask)))
			{
				for (int j = 0; j < flags; j++)
				{
					byte b = publicKeyToken[7 & j];
					b = (byte)((b << 3) | (b >> 5));
					decrypted[j] = (byte)(decrypted[j] ^ b);
				}
			}
			int check = state - 12;
			byte[] data;
			int dataLength;
			if (!compressed)
			{
				data = decrypted;
				dataLength = flags;
			}
			else
			{
				// Compressed data begins with its expanded length in four bytes ordered 1, 0, 3, 2
				// from high to low, and decompression starts after them.
				dataLength = decrypted[2] | (decrypted[0] << 16) | (decrypted[3] << 8) | (decrypted[1] << 24);
				data = new byte[dataLength];
				Decompress(decrypted, 4, data);
			}
			// ASCII entries widen each byte to a char when the state check also passes; otherwise
			// the data is decoded as UTF-16 little-endian.
			if (isAscii && check == (seed ^ -1871531349) + mask)
			{
				char[] chars = new char[dataLength];
				for (int k = 0; k < dataLength; k++)
				{
					chars[k] = (char)data[k];
				}
				text = new string(chars);
			}
			else
			{
				text = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
			}
			check += (1886050096 - seed ^ mask) + (check & 3) << 5;
			// If the adjusted state fails its check, the text is replaced by a number built from
			// token, flags and state, formatted with a one-character format string.
			if (check != seed + 1487131625 - mask)
			{
				int garbled = token + flags ^ (1885671725 - seed ^ mask) ^ check & (seed ^ -1872021960) + mask;
				System.Text.StringBuilder formatBuilder = new System.Text.StringBuilder();
				int formatChar = seed + 1485519783 - mask;
				formatBuilder.Append((char)(byte)formatChar);
				text = garbled.ToString(formatBuilder.ToString());
			}
			if (!noCache)
			{
				// Cached strings are interned, and once the cache holds a fixed count, the reader
				// is closed and the keys dropped; a later miss reopens the reader with callerHash
				// already zero.
				text = string.Intern(text);
				cache.Add(token, text);
				if (cache.Count() == (seed ^ 1872020868 ^ mask))
				{
					reader.Close();
					reader = null;
					publicKeyToken = null;
					sharedKey = null;
				}
			}
			return text;
		}
	}
}
