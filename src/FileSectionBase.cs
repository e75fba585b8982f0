/*
 * Base for every section. It holds the section's start position and the BinaryReader shared by all
 * sections of one file, and it reads each typed value by first seeking to an absolute position.
 * Because every read seeks before reading, no section depends on where an earlier read left the
 * stream. The one exception is Position, which reports the spot just after the last read.
 */
using System;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public abstract class FileSectionBase
	{
		protected const int MAGIC_NUMBER = 0x02DAD334;
		protected const long INT_FIELD_SIZE = sizeof(int);
		protected const long DOUBLE_FIELD_SIZE = sizeof(double);

		private long m_sectionOffset;
		private BinaryReader m_binaryReader;
		private Stream m_stream;
        
        public abstract void InitializeSection();
        public abstract long SectionSize
        {
            get;
        }

		public FileSectionBase(long sectionOffset, BinaryReader binaryReader)
		{
			m_sectionOffset = sectionOffset;
			m_binaryReader = binaryReader;
		}
		protected int ReadInt32(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Reader.ReadInt32();
		}
		protected long ReadInt64(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Reader.ReadInt64();
		}
		protected bool ReadBool(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Reader.ReadBoolean();
		}
		protected double ReadDouble(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Reader.ReadDouble();
		}
		protected string ReadString(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Reader.ReadString();
		}

		protected int ReadStringSize(long offset)
		{
			Stream.Seek(offset, SeekOrigin.Begin);
			return Read7BitEncodedInt();
		}

		/// <summary>
		/// Decodes a length prefix of 7 bits per byte, low bits first, with the high bit set while
		/// more bytes follow. The bytes 0x96 0x01 give 22 + (1 &lt;&lt; 7) = 150. A fifth byte with
		/// its high bit set brings shift to 35 and throws.
		/// </summary>
		private int Read7BitEncodedInt()
		{
            byte currentByte;
            int result = 0;
            int shift = 0;
            do
            {
                if (shift == 0x23)
                {
                    throw new FormatException("Format_Bad7BitInt32");
                }
                currentByte = Reader.ReadByte();
                result |= (currentByte & 0x7f) << shift;
                shift += 7;
            }
            while ((currentByte & 0x80) != 0);
            return result;
        }

		public long SectionEnd
		{
			get
			{
				return SectionOffset + SectionSize;
			}
		}

		protected long SectionOffset
		{
			get
			{
				return m_sectionOffset;
			}
		}

		protected long Position
		{
			get
			{
				return Stream.Position;
			}
		}

		protected BinaryReader Reader
		{
			get
			{
				return m_binaryReader;
			}
		}

		protected Stream Stream
		{
			get
			{
				if (m_stream == null)
				{
					m_stream = Reader.BaseStream;
				}
				return m_stream;
			}
		}
	}
}
