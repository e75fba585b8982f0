/*
 * Reads one labeled record of six doubles (energy use, energy cost and peak totals) that follows
 * the record's ID and length-prefixed label. Only the size is cached. Each getter recomputes
 * NextFieldOffset by re-reading the label's length prefix, then seeks to a fixed offset past it.
 */
namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class CrossScenarioPowerMeterSummaryDataSection : LabeledFileSectionBase
	{
		private long m_sectionSize;

		private const long AVERAGE_ENERGY_USE_PER_DAY_TOTAL_OFFSET = 0L;
		private const long ENERGY_USE_BILLING_PERIOD_TOTAL_OFFSET = 8L;
		private const long AVERAGE_ENERGY_COST_PER_DAY_TOTAL_OFFSET = 16L;
		private const long ENERGY_COST_BILLING_PERIOD_TOTAL_OFFSET = 24L;
		private const long PEAK_POWER_OFFSET = 32L;
		private const long PEAK_COST_OFFSET = 40L;

		public CrossScenarioPowerMeterSummaryDataSection(long sectionOffset, System.IO.BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			m_sectionSize = 0L;
		}

		public override void InitializeSection()
		{
		}

		public override long SectionSize
		{
			get
			{
				// Zero means the size has not been computed yet. Example: a 4-byte ID plus a
				// 4-byte label with its 1-byte prefix gives 9, and the six doubles add 48, so the
				// size is 57.
				if (m_sectionSize == 0L)
				{
					m_sectionSize += NextFieldOffset - SectionOffset;
					m_sectionSize += 32L + 16L; // 2 doubles (for averagePerDay and per day totals) + 2 doubles (for averageCosts and costs per day totals) + 2 doubles (for Peak total).
				}
				return m_sectionSize;
			}
		}

		public double AverageEnergyUsePerDayTotal
		{
			get
			{
				// The first double sits right after the label, so no offset is added.
				return ReadDouble(NextFieldOffset);
			}
		}

		public double EnergyUseBillingPeriodTotal
		{
			get
			{
				return ReadDouble(NextFieldOffset + ENERGY_USE_BILLING_PERIOD_TOTAL_OFFSET);
			}
		}

		public double AverageEnergyCostPerDayTotal
		{
			get
			{
				return ReadDouble(NextFieldOffset + AVERAGE_ENERGY_COST_PER_DAY_TOTAL_OFFSET);
			}
		}

		public double EnergyCostBillingPeriodTotal
		{
			get
			{
				return ReadDouble(NextFieldOffset + ENERGY_COST_BILLING_PERIOD_TOTAL_OFFSET);
			}
		}

		public double PeakPower
		{
			get
			{
				return ReadDouble(NextFieldOffset + PEAK_POWER_OFFSET);
			}
		}

		public double PeakCost
		{
			get
			{
				return ReadDouble(NextFieldOffset + PEAK_COST_OFFSET);
			}
		}
	}
}
