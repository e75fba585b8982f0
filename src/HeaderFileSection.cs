/*
 * Reads the fixed header at the start of the file: magic number, version, billing period, NPV
 * settings and the four section counts that drive the rest of the layout. Getters read at absolute
 * positions rather than relative to SectionOffset, so the header must be built at position 0, as
 * the results file does. The constructor rejects a file whose first int is not the magic number.
 */
using System;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class HeaderFileSection : FileSectionBase
	{
		private const long MAGIC_NUMBER_OFFSET = 0L;
		/// <summary>
		/// Packed with no padding: the one-byte NPV flag at 12 puts the interest rate at 13, the
		/// years at 21, and the counts at 25, 29, 33 and 37.
		/// </summary>
		private const long FILE_VERSION_OFFSET = MAGIC_NUMBER_OFFSET + sizeof(int);
		private const long BILLING_PERIOD_IN_DAYS_OFFSET = FILE_VERSION_OFFSET + sizeof(int);
		private const long CALCULATE_NPV_OFFSET = BILLING_PERIOD_IN_DAYS_OFFSET + sizeof(int);
		private const long INTEREST_RATE_OFFSET = CALCULATE_NPV_OFFSET + sizeof(byte);
		private const long NUMBER_OF_YEARS_OFFSET = INTEREST_RATE_OFFSET + sizeof(double);
		private const long ENERGY_MANAGEMENT_SCENARIO_COUNT_OFFSET = NUMBER_OF_YEARS_OFFSET + sizeof(int);
		private const long SCENARIO_POWER_METER_ASSOCIATION_COUNT_OFFSET = ENERGY_MANAGEMENT_SCENARIO_COUNT_OFFSET + sizeof(int);
		private const long OTHER_COSTS_COUNT_OFFSET = SCENARIO_POWER_METER_ASSOCIATION_COUNT_OFFSET + sizeof(int);
		private const long POWER_METER_COUNT_OFFSET = OTHER_COSTS_COUNT_OFFSET + sizeof(int);

		public HeaderFileSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			if (GetMagicNumber() != MAGIC_NUMBER)
			{
				throw new Exception("Invalid file.");
			}
		}

		public override void InitializeSection()
		{
		}

		public int GetMagicNumber()
		{
			return ReadInt32(MAGIC_NUMBER_OFFSET);
		}

		public int GetFileVersion()
		{
			return ReadInt32(FILE_VERSION_OFFSET);
		}

		public int GetBillingPeriodInDays()
		{
			return ReadInt32(BILLING_PERIOD_IN_DAYS_OFFSET);
		}

		public bool GetCalculateNPV()
		{
			return ReadBool(CALCULATE_NPV_OFFSET);
		}

		public double GetInterestRate()
		{
			return ReadDouble(INTEREST_RATE_OFFSET);
		}

		public int GetNumberOfYears()
		{
			return ReadInt32(NUMBER_OF_YEARS_OFFSET);
		}

		public int GetEnergyManagementScenarioCount()
		{
			return ReadInt32(ENERGY_MANAGEMENT_SCENARIO_COUNT_OFFSET);
		}

		public int GetScenarioPowerMeterAssociationCount()
		{
			return ReadInt32(SCENARIO_POWER_METER_ASSOCIATION_COUNT_OFFSET);
		}

		public int GetOtherCostsCount()
		{
			return ReadInt32(OTHER_COSTS_COUNT_OFFSET);
		}

		public int GetPowerMeterCount()
		{
			return ReadInt32(POWER_METER_COUNT_OFFSET);
		}

		public override long SectionSize
		{
			get
			{
				// 4 + 4 + 4 + 1 + 8 + 5 × 4 = 41 bytes, ending just after the power meter count at
				// 37.
				return sizeof(int) + sizeof(int) + sizeof(int) + sizeof(byte) + sizeof(double) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int) + sizeof(int);
			}
		}
	}
}
