/*
 * Reads one labeled energy-use element. After the ID and label come five usage doubles, an
 * element-type int and a powers count, then that many doubles held by a PowersDataSection.
 * InitializeSection places the powers section right after the count, and SectionSize adds its size
 * to the fixed part. Initialization must therefore come first, or PowersDataSection is still null.
 */
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class ScenarioEnergyUseElementDataSection : LabeledFileSectionBase
	{
		private long m_sectionSize;
		private PowersDataSection m_powersDataSection;

		/// <summary>
		/// Offsets past the label: five doubles at 0 through 32, the type at 40 and the count at
		/// 44, so the powers begin at 48.
		/// </summary>
		private const long PEAK_USAGE_OFFSET = 0L;
		private const long AVERAGE_USAGE_OFFSET = PEAK_USAGE_OFFSET + sizeof(double);
		private const long CUMULATIVE_USAGE_OFFSET = AVERAGE_USAGE_OFFSET + sizeof(double);
		private const long AVERAGE_USAGE_PER_DAY_OFFSET = CUMULATIVE_USAGE_OFFSET + sizeof(double);
		private const long BILLING_PERIOD_USAGE_OFFSET = AVERAGE_USAGE_PER_DAY_OFFSET + sizeof(double);
		private const long ELEMENT_TYPE_OFFSET = BILLING_PERIOD_USAGE_OFFSET + sizeof(double);
		private const long POWERS_COUNT_OFFSET = ELEMENT_TYPE_OFFSET + sizeof(int);

		public ScenarioEnergyUseElementDataSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			m_sectionSize = 0L;
		}

		public override void InitializeSection()
		{
			long offset = NextFieldOffset + POWERS_COUNT_OFFSET + sizeof(int);
			offset = InitializePowersDataSection(offset);
		}

		private long InitializePowersDataSection(long currentOffset)
		{
			long nextOffset = currentOffset;
			m_powersDataSection = new PowersDataSection(nextOffset, Reader, NumberOfPowers);
			m_powersDataSection.InitializeSection();
			nextOffset += m_powersDataSection.SectionSize;
			return nextOffset;
		}

		public override long SectionSize
		{
			get
			{
				if (m_sectionSize == 0L)
				{
					m_sectionSize += NextFieldOffset - SectionOffset;
					// BILLING_PERIOD_USAGE_OFFSET + 8 is 40, the five doubles, and the two ints
					// bring the fixed part to 48. Example: 9 bytes of ID and label with 24 powers
					// give 9 + 48 + 192 = 249.
					m_sectionSize += (BILLING_PERIOD_USAGE_OFFSET + sizeof(double));	// 5 doubles
					m_sectionSize += (2 * sizeof(int));	// 2 ints
					m_sectionSize += PowersDataSection.SectionSize;
				}
				return m_sectionSize;
			}
		}

		public double PeakUsageInkW
		{
			get
			{
                 return ReadDouble(NextFieldOffset);
			}
		}

		public double AverageUsageInKW
		{
			get
			{
                 return ReadDouble(NextFieldOffset + AVERAGE_USAGE_OFFSET);
			}
		}

		public double CumulativeUsageInkWh
		{
			get
			{
                 return ReadDouble(NextFieldOffset + CUMULATIVE_USAGE_OFFSET);
			}
		}

		public double AverageUsagePerDayInKWh
		{
			get
			{
                 return ReadDouble(NextFieldOffset + AVERAGE_USAGE_PER_DAY_OFFSET);
			}
		}

		public double BillingPeriodUsageInkWh
		{
			get
			{
                 return ReadDouble(NextFieldOffset + BILLING_PERIOD_USAGE_OFFSET);
			}
		}

		public int ScenarioEnergyUseElementType
		{
			get
			{
                 return ReadInt32(NextFieldOffset + ELEMENT_TYPE_OFFSET);
			}
		}

		/// <summary>
		/// Read from the file on each access. InitializePowersDataSection passes it on as the
		/// length of the run.
		/// </summary>
		public int NumberOfPowers
		{
			get
			{
                 return ReadInt32(NextFieldOffset + POWERS_COUNT_OFFSET);
			}
		}

		public PowersDataSection PowersDataSection
		{
			get
			{
				return m_powersDataSection;
			}
		}
	}
}
