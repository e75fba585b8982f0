/*
 * Ends the file with a 4-byte copy of the magic number. The constructor reads it at the section's
 * start and throws "Invalid file." if it differs, so building the footer at all validates where
 * the preceding sections ended.
 */
using System;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class FooterFileSection : FileSectionBase
	{
		private const long MAGIC_NUMBER_OFFSET = 0L;

		public FooterFileSection(long sectionOffset, BinaryReader binaryReader) : base(sectionOffset, binaryReader)
		{
			if (GetMagicNumber() != MAGIC_NUMBER)
            {
                throw new Exception("Invalid file.");
            }
		}

		public override void InitializeSection()
		{
		}

		public override long SectionSize
		{
			get
			{
				return sizeof(int);
			}
		}

		public int GetMagicNumber()
		{
			return ReadInt32(SectionOffset + MAGIC_NUMBER_OFFSET);
		}
	}
}
