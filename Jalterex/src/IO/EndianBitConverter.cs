/*
 * Turns integers into byte arrays and back, and leaves the byte order to a subclass through two
 * abstract hooks. Public methods fix the width at 2, 4 or 8 bytes. The private helpers check the
 * buffer and index before they call a hook. The narrower readers cut the long result back to their
 * own type without overflow checks.
 */
using System;

namespace Jalterex.IO
{
	/// <summary>
	/// Converts integers to and from bytes in the byte order a subclass sets.
	/// </summary>
	public abstract class EndianBitConverter
	{
		/// <summary>
		/// Callers here always pass a range that fits: GetBytes passes a fresh buffer of exactly
		/// that size, and CopyBytes calls this only after its bounds check.
		/// </summary>
		protected abstract void CopyBytesImpl(long value, int bytes, byte[] buffer, int index);

		protected abstract long FromBytes(byte[] buffer, int startIndex, int bytesToConvert);

		public byte[] GetBytes(short value) { return GetBytes(value, 2); }
		public byte[] GetBytes(int value) { return GetBytes(value, 4); }
		public byte[] GetBytes(long value) { return GetBytes(value, 8); }

		public void CopyBytes(int value, byte[] buffer, int index) { CopyBytes(value, 4, buffer, index); }

		/// <summary>
		/// The unchecked cast keeps only the low bits, so whatever sign the subclass gives, the
		/// bytes FF FF read as -1 here and as 65535 through ToUInt16.
		/// </summary>
		public short ToInt16(byte[] value, int startIndex) { return unchecked((short)CheckedFromBytes(value, startIndex, 2)); }
		public int ToInt32(byte[] value, int startIndex) { return unchecked((int)CheckedFromBytes(value, startIndex, 4)); }
		public long ToInt64(byte[] value, int startIndex) { return CheckedFromBytes(value, startIndex, 8); }
		public ushort ToUInt16(byte[] value, int startIndex) { return unchecked((ushort)CheckedFromBytes(value, startIndex, 2)); }
		public uint ToUInt32(byte[] value, int startIndex) { return unchecked((uint)CheckedFromBytes(value, startIndex, 4)); }

		private byte[] GetBytes(long value, int bytes)
		{
			byte[] buffer = new byte[bytes];
			CopyBytesImpl(value, bytes, buffer, 0);
			return buffer;
		}

		private void CopyBytes(long value, int bytes, byte[] buffer, int index)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			// Subtracting from Length avoids the overflow that index + bytes could hit for a large
			// index; for example, 4 bytes into a 6-byte buffer allow index 0 to 2.
			if (index < 0 || buffer.Length - bytes < index)
				throw new ArgumentOutOfRangeException("index");
			CopyBytesImpl(value, bytes, buffer, index);
		}

		private long CheckedFromBytes(byte[] value, int startIndex, int bytesToConvert)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// The same check applies to reads: a 3-byte array gives 3 - 4 = -1, which is less than
			// 0, so ToInt32 throws.
			if (startIndex < 0 || value.Length - bytesToConvert < startIndex)
				throw new ArgumentOutOfRangeException("startIndex");
			return FromBytes(value, startIndex, bytesToConvert);
		}
	}
}
