using System.IO;
namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	/// <summary>
	/// A section that opens with an int32 element id and a length-prefixed string label; fields
	/// after it sit at NextFieldOffset.
	/// </summary>
	public abstract class LabeledFileSectionBase : FileSectionBase
	{
		private const long ELEMENT_ID_OFFSET = 0L;
		private const long ELEMENT_LABEL_OFFSET = sizeof(int);

		public LabeledFileSectionBase(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
		}

		public int ElementID
		{
			get
			{
                 return ReadInt32(SectionOffset);
			}
		}

		public string ElementLabel
		{
			get
			{
                 return ReadString(SectionOffset + ELEMENT_LABEL_OFFSET);
			}
		}

		protected long NextFieldOffset
		{
			get
			{
				return SectionOffset + ELEMENT_LABEL_OFFSET + LabelSize;
			}
		}

        private long LabelSize
        {
            get
            {
                // ReadStringSize leaves the stream just past the length prefix, which takes one
                // byte per 7 bits of the length, so Position counts the prefix's own bytes.
                long labelOffset = SectionOffset + ELEMENT_LABEL_OFFSET;
                long length = ReadStringSize(labelOffset);
                return length + Position - labelOffset;
            }
        }
    }
}
