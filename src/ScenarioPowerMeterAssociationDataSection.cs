using System;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
    /************************************************************************************\
    Class:			ScenarioPowerMeterAssociationDataSection

    Public:         Constructor
                    InitializeSection
					SectionSize
                    PowerMeterElementID
                    PowerMeterElementLabel
                    AverageEnergyCostPerDay
                    BillingPeriodEnergyCost
                    PeakDemandCharge

	Private:		LabelSize
	\***********************************************************************************/
	public class ScenarioPowerMeterAssociationDataSection : LabeledFileSectionBase
	{
		/// <summary>
		/// Layout after the label fields: a 4-byte meter ID, a length-prefixed label, then three
		/// doubles (average cost per day, billing period cost, peak demand charge).
		/// </summary>
		public ScenarioPowerMeterAssociationDataSection(long sectionOffset, BinaryReader binaryReader):
			base(sectionOffset, binaryReader)
		{
			// Zero marks the size as not yet computed; SectionSize fills it in on first read and
			// caches it.
			m_sectionSize = 0;
		}

		public override void InitializeSection()
		{
			// we can't load anything so don't do it
		}

		public override long SectionSize
		{
			get
			{
				// Calculate section size, if it has not been done before
				if (m_sectionSize == 0)
				{
					// Covers the header, the ID and the variable-length label, so the size depends
					// on the label read from the file.
					m_sectionSize += NextNextFieldOffset - SectionOffset;

					// Get the three Double objects
					m_sectionSize += 3 * DOUBLE_FIELD_SIZE;
				}

				return m_sectionSize;
			}
		}

        public int PowerMeterElementID
        {
            get
            {
                return ReadInt32(NextFieldOffset);
            }
        }

        public String PowerMeterElementLabel
        {
            get
            {
                return ReadString(NextFieldOffset + POWER_METER_LABEL_OFFSET);
            }
        }

        public double AverageEnergyCostPerDay
        {
            get
            {
                return ReadDouble(NextNextFieldOffset);
            }
        }

        public double BillingPeriodEnergyCost
        {
            get
            {
                return ReadDouble(NextNextFieldOffset + BILLING_PERIOD_ENERGY_COST_OFFSET);
            }
        }

        public double PeakDemandCharge
        {
            get
            {
                return ReadDouble(NextNextFieldOffset + PEAK_DEMAND_CHARGE_OFFSET);
            }
        }

		/// <summary>
		/// The length prefix's own bytes, which ReadStringSize has just read past, are added to the
		/// length it reports, so a 10-character label takes 11 bytes and a 200-character one 202.
		/// </summary>
		private long LabelSize
		{
			get 
			{
				long labelOffset = NextFieldOffset + POWER_METER_LABEL_OFFSET;
				long length = ReadStringSize(labelOffset);
				return length + Position - labelOffset;
			}
		}


		#region Protected Members
		/// <summary>
		/// Start of the three doubles: past the ID and the label, whose length comes from the file.
		/// With a 10-character label this is NextFieldOffset + 4 + 11, assuming a 4-byte int field.
		/// </summary>
		protected long NextNextFieldOffset
		{
			get { return NextFieldOffset + POWER_METER_LABEL_OFFSET + LabelSize; }
		}
		#endregion 

		private long m_sectionSize;

		private const long POWER_METER_ID_OFFSET = 0;

		private const long POWER_METER_LABEL_OFFSET = INT_FIELD_SIZE;

		private const long AVERAGE_ENERGY_COST_PER_DAY_OFFSET = 0;
		private const long BILLING_PERIOD_ENERGY_COST_OFFSET = DOUBLE_FIELD_SIZE;
		private const long PEAK_DEMAND_CHARGE_OFFSET = 2 * DOUBLE_FIELD_SIZE;

	}
}
