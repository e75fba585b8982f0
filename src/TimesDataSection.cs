/*
 * Reads a packed array of integer time values that starts directly at the section offset, with no
 * header. The count comes from the caller rather than the file, and it alone determines
 * SectionSize. Values are read on demand by TimeAt, so InitializeSection has nothing to load.
 */
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
    /************************************************************************************\
    Class:			TimesDataSection

    Public:			Constructor
					InitializeSection
                    TimeAt
                    SectionSize

    Private:        NumberOfTimes
    \***********************************************************************************/
    public class TimesDataSection : FileSectionBase
    {
		public TimesDataSection(long sectionOffset, BinaryReader binaryReader, int numberOfTimes):
			base(sectionOffset, binaryReader)
		{
			m_numberOfTimes = numberOfTimes;
		}

		public override void InitializeSection()
		{
			// do nothing, the data is read dynamically
		}

		public int TimeAt(int index)
		{
			// For example, index 3 reads at SectionOffset + 3 * INT_FIELD_SIZE.
			return ( ReadInt32(SectionOffset + (index * INT_FIELD_SIZE)) );

		}

		public override long SectionSize
		{
			get
			{
				return NumberOfTimes * INT_FIELD_SIZE;
			}
		}
 
		protected const long TIME_OFFSET = 0;

		private int NumberOfTimes
		{
			get
			{
				return m_numberOfTimes;
			}
		}

		private int m_numberOfTimes;

    }
}
