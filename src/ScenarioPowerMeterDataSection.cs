/*
 * Reads one power meter's scenario results from the binary results file. The layout is five double
 * usage figures and two integer element counts at fixed offsets after the labelled header,
 * followed by one ScenarioEnergyUseElementDataSection for each counted element, laid end to end.
 * The scalar properties read the file on every access. InitializeSection walks the child sections,
 * using each one's SectionSize to find where the next one starts. SectionSize then adds those
 * children to the fixed part, so it counts them only once InitializeSection has filled the list.
 */
using System.IO;
using System.Collections.Generic;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
    /************************************************************************************\
    Class:			ScenarioPowerMeterDataSection

    Public:         Constructor
                    InitializeSection
					SectionSize
                    PeakUsageInkW
                    AverageUsageInKW
                    CumulativeUsageInkWh
                    AverageUsePerDayInkWh
                    BillingPeriodUsageInkWh
                    NumberOfNonPumpingEnergyUseElements
                    NumberOfPumpEnergyUseElements
                    NumberOfScenarioEnergyUseElements
                    ScenarioEnergyUseElementDataSections

	Private:		InitializeScenarioEnergyUseElementDataSections
	\***********************************************************************************/
	public class ScenarioPowerMeterDataSection : LabeledFileSectionBase
	{
		public ScenarioPowerMeterDataSection(long sectionOffset, BinaryReader binaryReader):
			base(sectionOffset, binaryReader)
		{
			// Zero marks the size as not yet computed, which SectionSize relies on to decide
			// whether to calculate it.
			m_sectionSize = 0;
		}

		public override void InitializeSection()
		{
			// The child sections start right after the pumping count, which is past the five
			// doubles and both integer counts.
			long OffsetForLists = NextFieldOffset + PUMPING_COUNT_OFFSET + INT_FIELD_SIZE;

			OffsetForLists = InitializeScenarioEnergyUseElementDataSections(OffsetForLists);
		}

        #region Private Methods

        /// <summary>
        /// Builds each child section at the running offset and appends it to the list. It returns
        /// the offset just past the last child.
        /// </summary>
        private long InitializeScenarioEnergyUseElementDataSections(long currentOffset)
        {
            long nextOffset = currentOffset;

            for (int i = 0; i < NumberOfScenarioEnergyUseElements; i++)
            {
                ScenarioEnergyUseElementDataSection seuds =
                    new ScenarioEnergyUseElementDataSection(nextOffset, Reader);
                seuds.InitializeSection();
                ScenarioEnergyUseElementDataSections.Add(seuds);
                // Each child starts exactly where the previous one ends, so its SectionSize must
                // already be known before the next child can be placed.
                nextOffset += seuds.SectionSize;
            }

            return nextOffset;
        }

        #endregion

		public override long SectionSize
		{
			get
			{
                // The size is computed once and cached. A computed size of zero would be
                // recalculated on every access.
                if (m_sectionSize == 0)
                {
                    m_sectionSize += NextFieldOffset - SectionOffset;
                    m_sectionSize += PUMPING_COUNT_OFFSET;
                    m_sectionSize += INT_FIELD_SIZE;

                    // Only sections already in the list are counted, so this sum depends on
                    // InitializeSection having run.
                    for (int i = 0; i < ScenarioEnergyUseElementDataSections.Count; i++)
                    {
                        m_sectionSize += ScenarioEnergyUseElementDataSections[i].SectionSize;
                    }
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

		public double AverageUsePerDayInkWh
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

		public int NumberOfNonPumpingEnergyUseElements
		{
			get
			{
				return ReadInt32(NextFieldOffset + NONPUMPING_COUNT_OFFSET);
			}
		}

		public int NumberOfPumpEnergyUseElements
		{
			get
			{
				return ReadInt32(NextFieldOffset + PUMPING_COUNT_OFFSET);
			}
		}

		public int NumberOfScenarioEnergyUseElements
		{
            // For example, 2 non-pumping and 3 pump elements give 5 child sections. Both counts
            // are reread from the file on each call.
            get { return (NumberOfNonPumpingEnergyUseElements + NumberOfPumpEnergyUseElements); }
		}

		public List<ScenarioEnergyUseElementDataSection> ScenarioEnergyUseElementDataSections
		{
			get
			{
				if (m_scenarioEnergyUseElementDataSections == null)
				{
					// Capacity is set from the counts in the file, so the list matches the number
					// of sections InitializeSection will add.
					m_scenarioEnergyUseElementDataSections = new List<ScenarioEnergyUseElementDataSection>(NumberOfScenarioEnergyUseElements);
				}
				return m_scenarioEnergyUseElementDataSections;
			}
		}

		private long m_sectionSize;

		private List<ScenarioEnergyUseElementDataSection> m_scenarioEnergyUseElementDataSections;

		#region offsets
		private const long PEAK_USAGE_OFFSET = 0;
		private const long AVERAGE_USAGE_OFFSET = DOUBLE_FIELD_SIZE;
		private const long CUMULATIVE_USAGE_OFFSET = 2 * DOUBLE_FIELD_SIZE;
		private const long AVERAGE_USAGE_PER_DAY_OFFSET = 3 * DOUBLE_FIELD_SIZE;
		private const long BILLING_PERIOD_USAGE_OFFSET = 4 * DOUBLE_FIELD_SIZE;
		/// <summary>
		/// The two counts follow the five doubles, with the non-pumping count first.
		/// </summary>
		private const long NONPUMPING_COUNT_OFFSET = 5 * DOUBLE_FIELD_SIZE;
		private const long PUMPING_COUNT_OFFSET = NONPUMPING_COUNT_OFFSET + INT_FIELD_SIZE;
		#endregion
	}
}
