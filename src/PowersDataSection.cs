/*
 * Reads a run of doubles. The count passed in fixes the size at 8 bytes per value, and PowerAt
 * seeks to SectionOffset + index × 8, so index 2 reads at offset 16.
 */
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class PowersDataSection : FileSectionBase
	{
		private int m_numberOfPowers;

		protected const long POWER_OFFSET = 0L;

		public PowersDataSection(long sectionOffset, BinaryReader binaryReader, int numberOfPowers) : base(sectionOffset, binaryReader)
		{
			m_numberOfPowers = numberOfPowers;
		}

		public override void InitializeSection()
		{
		}

		public double PowerAt(int index)
		{
			return ReadDouble(SectionOffset + index * sizeof(double));
		}

		public override long SectionSize
		{
			get
			{
				return NumberOfPowers * sizeof(double);
			}
		}

		private int NumberOfPowers
		{
			get
			{
				return m_numberOfPowers;
			}
		}
	}
}
