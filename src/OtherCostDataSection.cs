/*
 * Reads one other-cost record. Unlike the labeled sections it has no element ID: a length-prefixed
 * label sits at the section start, followed by an int cost type, a double factor and a double
 * cost.
 */
using System.IO;
using System;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class OtherCostDataSection : FileSectionBase
	{
		private long m_sectionSize;

		private const long OTHER_COST_LABEL_OFFSET = 0L;
		/// <summary>
		/// Offsets past the label: the type's 4 bytes put the factor at 4, and the factor's 8 bytes
		/// put the cost at 12.
		/// </summary>
		private const long COST_TYPE_OFFSET = 0L;
		private const long FACTOR_OFFSET = COST_TYPE_OFFSET + sizeof(int);
		private const long COST_OFFSET = FACTOR_OFFSET + sizeof(double);

		public OtherCostDataSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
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
				if (m_sectionSize == 0L)
				{
					// A 3-byte label takes 1 prefix byte + 3 = 4. Adding 4 + 8 for type and factor
					// and 8 for the cost gives 24.
					m_sectionSize += (NextFieldOffset - SectionOffset);			// Label.
					m_sectionSize += (COST_OFFSET - COST_TYPE_OFFSET);		// Type and Factor value.
					m_sectionSize += sizeof(double);	// Cost value.
				}
				return m_sectionSize;
			}
		}

		public string OtherCostLabel
		{
			get
			{
                 return ReadString(SectionOffset);
			}
		}

		public int CostType
		{
			get
			{
				return ReadInt32(NextFieldOffset);
			}
		}

		public double Factor
		{
			get
			{
				return ReadDouble(NextFieldOffset + FACTOR_OFFSET);
			}
		}

		public double Cost
		{
			get
			{
				return ReadDouble(NextFieldOffset + COST_OFFSET);
			}
		}

		private long LabelSize
		{
			get
			{
                 // As in the labeled base, the length plus the length prefix's own bytes.
                 return ReadStringSize(SectionOffset) + Position - SectionOffset;
			}
		}

		protected long NextFieldOffset
		{
			get
			{
				return SectionOffset + LabelSize;
			}
		}
	}
}
