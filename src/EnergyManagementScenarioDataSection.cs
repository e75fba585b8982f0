/*
 * Reads one scenario record. After the element ID and label comes a fixed 73-byte block of totals,
 * flags and two counts, then a times section of NumberOfTimes entries, then NumberOfPowerMeters
 * nested power meter sections laid end to end. InitializeSection walks this layout once, building
 * the nested sections in file order, and SectionSize adds their sizes to the fixed part. The
 * scalar properties are not cached: each one seeks back to its offset past the label and reads the
 * value again.
 */
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class EnergyManagementScenarioDataSection : LabeledFileSectionBase
	{
		private long m_sectionSize;
		private TimesDataSection m_timesDataSection;
		private List<ScenarioPowerMeterDataSection> m_powerMeterDataSections;

		/// <summary>
		/// Offsets are relative to NextFieldOffset and packed with no padding, so a field of a
		/// different size shifts every field after it. The int at 40 puts the percentage at 44, and
		/// the single byte at 64 puts the times count at 65 and the power meter count at 69.
		/// </summary>
		private const long CUMULATIVE_USAGE_OFFSET = 0L;
		private const long AVERAGE_USAGE_PER_DAY_OFFSET = sizeof(double);
		private const long BILLING_PERIOD_USAGE_OFFSET = AVERAGE_USAGE_PER_DAY_OFFSET + sizeof(double);
		private const long WEIGHTED_BILLING_PERIOD_USAGE_OFFSET = BILLING_PERIOD_USAGE_OFFSET + sizeof(double);
		private const long PEAK_USAGE_OFFSET = WEIGHTED_BILLING_PERIOD_USAGE_OFFSET + sizeof(double);
		private const long BILLING_PERIOD_IN_DAYS_OFFSET = PEAK_USAGE_OFFSET + sizeof(double);
		private const long PERCENT_OF_BILLING_PERIOD_OFFSET = BILLING_PERIOD_IN_DAYS_OFFSET + sizeof(int);
		private const long ANALYSIS_START_TIME_OFFSET = PERCENT_OF_BILLING_PERIOD_OFFSET + sizeof(double);
		private const long ANALYSIS_BASE_DATE_OFFSET = ANALYSIS_START_TIME_OFFSET + sizeof(int);
		private const long USE_FOR_PEAK_OFFSET = ANALYSIS_BASE_DATE_OFFSET + sizeof(long);
		private const long TIMES_LENGTH_OFFSET = USE_FOR_PEAK_OFFSET + sizeof(byte);
		private const long POWER_METERS_COUNT_OFFSET = TIMES_LENGTH_OFFSET + sizeof(int);

		public EnergyManagementScenarioDataSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			m_sectionSize = 0L;
		}

		public override void InitializeSection()
		{
			// 73 bytes past the label: the power meter count at 69 plus its own 4 bytes.
			long offset = NextFieldOffset + POWER_METERS_COUNT_OFFSET + sizeof(int);
			offset = InitializeTimesDataSection(offset);
			offset = InitializeScenarioPowerMeterDataSections(offset);
		}

		private long InitializeTimesDataSection(long currentOffset)
		{
			long nextOffset = currentOffset;
			// The times count is read from the fixed block before the times section is placed.
			m_timesDataSection = new TimesDataSection(nextOffset, Reader, NumberOfTimes);
			m_timesDataSection.InitializeSection();
			nextOffset += m_timesDataSection.SectionSize;
			return nextOffset;
		}

		private long InitializeScenarioPowerMeterDataSections(long currentOffset)
		{
			long nextOffset = currentOffset;
			// The loop test re-reads NumberOfPowerMeters from the file on each pass, and each
			// meter section starts where the previous one ended.
			for (int i = 0; i < NumberOfPowerMeters; ++i)
			{
				ScenarioPowerMeterDataSection scenarioPowerMeterDataSection = new ScenarioPowerMeterDataSection(nextOffset, Reader);
				scenarioPowerMeterDataSection.InitializeSection();
				ScenarioPowerMeterDataSections.Add(scenarioPowerMeterDataSection);
				nextOffset += scenarioPowerMeterDataSection.SectionSize;
			}
			return nextOffset;
		}

		public override long SectionSize
		{
			get
			{
				// Needs InitializeSection first, because TimesDataSection is null before it. Zero
				// means the size is not yet computed. The fixed part of 6 doubles, 4 ints, a long
				// and a byte totals 73 bytes, which matches the offsets.
				if (m_sectionSize == 0L)
				{
					m_sectionSize += NextFieldOffset - SectionOffset;
					m_sectionSize += (6 * sizeof(double));		// 6 doubles.
					m_sectionSize += (4 * sizeof(int));		// 4 ints.
					m_sectionSize += sizeof(long);		// 1 long.
					m_sectionSize += sizeof(byte);	// 1 byte.
					m_sectionSize += TimesDataSection.SectionSize;
					for (int i = 0; i < ScenarioPowerMeterDataSections.Count; ++i)
					{
						m_sectionSize += ScenarioPowerMeterDataSections[i].SectionSize;
					}
				}
				return m_sectionSize;
			}
		}

		public double CumulativeUsageInkWh
		{
			get
			{
                 return ReadDouble(NextFieldOffset);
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

		public double WeightedBillingPeriodUsageInkWh
		{
			get
			{
                 return ReadDouble(NextFieldOffset + WEIGHTED_BILLING_PERIOD_USAGE_OFFSET);
			}
		}

		public double PeakUsageInkW
		{
			get
			{
                 return ReadDouble(NextFieldOffset + PEAK_USAGE_OFFSET);
			}
		}

		public int BillingPeriodInDays
		{
			get
			{
                 return ReadInt32(NextFieldOffset + BILLING_PERIOD_IN_DAYS_OFFSET);
			}
		}

		public double PercentOfBillingPeriod
		{
			get
			{
                 return ReadDouble(NextFieldOffset + PERCENT_OF_BILLING_PERIOD_OFFSET);
			}
		}

		public double AnalysisStartTime
		{
			get
			{
                 return ReadInt32(NextFieldOffset + ANALYSIS_START_TIME_OFFSET);
			}
		}

		public long AnalysisBaseDate
		{
			get
			{
                 return ReadInt64(NextFieldOffset + ANALYSIS_BASE_DATE_OFFSET);
			}
		}

		public bool UseForPeak
		{
			get
			{
                 return ReadBool(NextFieldOffset + USE_FOR_PEAK_OFFSET);
			}
		}

		public int NumberOfTimes
		{
			get
			{
                 return ReadInt32(NextFieldOffset + TIMES_LENGTH_OFFSET);
			}
		}

		public int NumberOfPowerMeters
		{
			get
			{
                 return ReadInt32(NextFieldOffset + POWER_METERS_COUNT_OFFSET);
			}
		}

		public TimesDataSection TimesDataSection
		{
			get
			{
				return m_timesDataSection;
			}
		}

		public List<ScenarioPowerMeterDataSection> ScenarioPowerMeterDataSections
		{
			get
			{
				// Created with the file's meter count as capacity.
				// InitializeScenarioPowerMeterDataSections fills it.
				if (m_powerMeterDataSections == null)
				{
					m_powerMeterDataSections = new List<ScenarioPowerMeterDataSection>(NumberOfPowerMeters);
				}
				return m_powerMeterDataSections;
			}
		}
	}
}
