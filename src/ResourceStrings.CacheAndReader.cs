internal static partial class ResourceStrings
{
	/// <summary>
	/// Maps int tokens to strings by open addressing: the start slot is the token masked by length
	/// minus one, and probing steps forward with wraparound, so the length must stay a power of
	/// two; a slot is empty when its Value is null.
	/// </summary>
	internal sealed class StringCache
	{
		internal struct Entry
		{
			public int Key;

			public string Value;
		}

		private Entry[] buckets;

		private int count;

		public StringCache()
		{
			buckets = new Entry[16];
		}

		/// <summary>
		/// Capacity is the first power of two from 16 upward that reaches twice size; a size of 20
		/// gives 40 and therefore 64 slots, and a shift that overflows to a negative value falls
		/// back to 16.
		/// </summary>
		public StringCache(int size)
		{
			int num = 16;
			size <<= 1;
			while (num < size && num > 0)
			{
				num <<= 1;
			}
			if (num < 0)
			{
				num = 16;
			}
			buckets = new Entry[num];
		}

		public int Count()
		{
			return count;
		}

		/// <summary>
		/// Doubles the table and reinserts every occupied slot at its new masked position,
		/// recounting as it goes; if doubling overflows, the old table stays.
		/// </summary>
		private void Grow()
		{
			Entry[] array = buckets;
			int num = array.Length;
			int num2 = num * 2;
			if (num2 <= 0)
			{
				return;
			}
			Entry[] array2 = new Entry[num2];
			int num3 = 0;
			for (int i = 0; i < num; i++)
			{
				string value = array[i].Value;
				if (value == null)
				{
					continue;
				}
				int num4 = array[i].Key;
				int num5 = num4 & (num2 - 1);
				while (true)
				{
					if (array2[num5].Value == null)
					{
						array2[num5].Value = value;
						array2[num5].Key = num4;
						num3++;
						break;
					}
					num5++;
					if (num5 >= num2)
					{
						num5 = 0;
					}
				}
			}
			buckets = array2;
			count = num3;
		}

		/// <summary>
		/// Probing stops at the matching key or at the first empty slot, which Add's growth rule
		/// keeps available.
		/// </summary>
		public string Find(int token)
		{
			Entry[] array = buckets;
			int num = array.Length;
			int num2 = token & (num - 1);
			string result = null;
			while (true)
			{
				if (array[num2].Key == token)
				{
					result = array[num2].Value;
					break;
				}
				if (array[num2].Value == null)
				{
					break;
				}
				num2++;
				if (num2 >= num)
				{
					num2 = 0;
				}
			}
			return result;
		}

		/// <summary>
		/// An existing token has its value replaced without changing count; a new one raises count
		/// and, once count passes half the length, triggers Grow, so the ninth entry in 16 slots
		/// grows the table to 32.
		/// </summary>
		public void Add(int token, string internedString)
		{
			Entry[] array = buckets;
			int num = array.Length;
			int num2 = num >> 1;
			int num3 = token & (num - 1);
			while (true)
			{
				int num4 = array[num3].Key;
				bool flag = array[num3].Value == null;
				if (num4 == token || flag)
				{
					array[num3].Value = internedString;
					if (flag)
					{
						array[num3].Key = token;
						count++;
						if (count > num2)
						{
							Grow();
						}
					}
					break;
				}
				num3++;
				if (num3 >= num)
				{
					num3 = 0;
				}
			}
		}
	}

	/// <summary>
	/// Reads little-endian integers and byte runs from a stream through a 4-byte scratch buffer.
	/// </summary>
	private sealed class ResourceReader
	{
		private System.IO.Stream stream;

		private byte[] buffer;

		public ResourceReader(System.IO.Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public System.IO.Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			Fill(2);
			// Little-endian order: the bytes 0x34 then 0x12 give 0x1234.
			return (short)(buffer[0] | (buffer[1] << 8));
		}

		public int ReadInt32()
		{
			Fill(4);
			return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
		}

		private void ThrowEndOfStream()
		{
			throw new System.IO.EndOfStreamException();
		}

		/// <summary>
		/// Loops until count bytes are in the buffer, because Read may return fewer, and throws
		/// EndOfStreamException if the stream ends first.
		/// </summary>
		private void Fill(int count)
		{
			int offset = 0;
			int read = 0;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, count - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			}
			while (offset < count);
		}

		public void Close()
		{
			System.IO.Stream current = stream;
			// The field is cleared before closing, so the reader holds no stream afterwards even
			// if Close throws.
			stream = null;
			current?.Close();
			buffer = null;
		}

		/// <summary>
		/// Unlike Fill, a short stream is not an error here: the result is trimmed to the bytes
		/// actually read, and only a negative count throws.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new System.ArgumentOutOfRangeException();
			}
			byte[] result = new byte[count];
			int total = 0;
			do
			{
				int read = stream.Read(result, total, count);
				if (read == 0)
				{
					break;
				}
				total += read;
				count -= read;
			}
			while (count > 0);
			if (total != result.Length)
			{
				byte[] trimmed = new byte[total];
				System.Buffer.BlockCopy(result, 0, trimmed, 0, total);
				result = trimmed;
			}
			return result;
		}
	}
}
