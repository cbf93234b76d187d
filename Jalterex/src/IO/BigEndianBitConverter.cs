/*
 * Converts integers to and from bytes with the most significant byte first.
 */
namespace Jalterex.IO
{
	public sealed class BigEndianBitConverter : EndianBitConverter
	{
		protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
		{
			// For example, value 0x0102 with 2 bytes at index 0 writes 0x02 to buffer[1], then
			// 0x01 to buffer[0].
			int endOffset = index + bytes - 1;
			for (int i=0; i < bytes; i++) 
			{
				buffer[endOffset-i] = (byte)(value&0xFF);
				value>>=8;
			}
		}


		protected override long FromBytes (byte[] buffer, int startIndex, int bytesToConvert)
		{
			long ret = 0;
			for (int i=0; i < bytesToConvert; i++) 
			{
				// Each byte is shifted in below the earlier ones, so {0x01, 0x02} reads back as
				// 0x0102.
				ret = (ret << 8) | buffer[startIndex+i];
			}
			return ret;
		}
	}
}
