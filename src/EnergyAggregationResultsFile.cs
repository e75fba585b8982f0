/*
 * Opens a results file read-only and maps its whole layout at construction. The header sits at
 * position 0, followed by runs of scenario, association, cross-scenario summary and other-cost
 * sections whose counts come from the header, and then a footer. Every section is built on one
 * shared BinaryReader and starts where the previous one ends, so the order of the loops is the
 * file's order. If any step throws, the file is closed and the exception is passed on. The section
 * objects keep reading lazily through the shared reader, so they are usable only until Close.
 */
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class EnergyAggregationResultsFile
	{
		private HeaderFileSection m_headerFileSection;
		private List<EnergyManagementScenarioDataSection> m_energyManagementScenarioDataSections;
		private List<ScenarioPowerMeterAssociationDataSection> m_scenarioPowerMeterAssociationDataSections;
		private List<CrossScenarioPowerMeterSummaryDataSection> m_crossScenarioPowerMeterSummaryDataSections;
		private List<OtherCostDataSection> m_otherCostDataSections;
		private FooterFileSection m_footerFileSection;
		private BinaryReader m_reader;
		private FileStream m_stream;
		private string m_fileName;

		public EnergyAggregationResultsFile(string fileName)
		{
			m_fileName = fileName;
			InitializeSections();
		}

		/// <summary>
		/// Closing the BinaryReader also closes its FileStream, and the fields are cleared. The
		/// sections still hold the closed reader, so their getters fail after this.
		/// </summary>
		public void Close()
		{
			Reader.Close();
			m_reader = null;
			m_stream = null;
		}

		/// <summary>
		/// This runs from the constructor, so an override runs before any derived constructor body.
		/// Offsets chain: the header's fixed 41 bytes put the first scenario section at 41, and the
		/// next one at 41 plus that section's size.
		/// </summary>
		protected virtual void InitializeSectionsImpl()
		{
			m_headerFileSection = new HeaderFileSection(0L, Reader);
			m_headerFileSection.InitializeSection();
			long nextOffset = m_headerFileSection.SectionEnd;
			for (int i = 0; i < m_headerFileSection.GetEnergyManagementScenarioCount(); i++)
			{
				EnergyManagementScenarioDataSections.Add(new EnergyManagementScenarioDataSection(nextOffset, Reader));
				// InitializeSection must come before SectionSize, since a section's size can
				// depend on nested sections it builds there.
				EnergyManagementScenarioDataSections[i].InitializeSection();
				nextOffset += EnergyManagementScenarioDataSections[i].SectionSize;
			}
			for (int i = 0; i < m_headerFileSection.GetScenarioPowerMeterAssociationCount(); i++)
			{
				ScenarioPowerMeterAssociationDataSections.Add(new ScenarioPowerMeterAssociationDataSection(nextOffset, Reader));
				ScenarioPowerMeterAssociationDataSections[i].InitializeSection();
				nextOffset += ScenarioPowerMeterAssociationDataSections[i].SectionSize;
			}
			for (int i = 0; i < m_headerFileSection.GetPowerMeterCount(); i++)
			{
				CrossScenarioPowerMeterSummaryDataSections.Add(new CrossScenarioPowerMeterSummaryDataSection(nextOffset, Reader));
				CrossScenarioPowerMeterSummaryDataSections[i].InitializeSection();
				nextOffset += CrossScenarioPowerMeterSummaryDataSections[i].SectionSize;
			}
			for (int i = 0; i < m_headerFileSection.GetOtherCostsCount(); i++)
			{
				OtherCostDataSections.Add(new OtherCostDataSection(nextOffset, Reader));
				OtherCostDataSections[i].InitializeSection();
				nextOffset += OtherCostDataSections[i].SectionSize;
			}
			// The footer constructor checks for the magic number at the computed end, so a layout
			// that does not land on it throws here.
			m_footerFileSection = new FooterFileSection(nextOffset, Reader);
			m_footerFileSection.InitializeSection();
		}

		private void InitializeSections()
		{
			try
			{
				InitializeSectionsImpl();
			}
			catch
			{
				Close();
				throw;
			}
		}

		public HeaderFileSection HeaderFileSection
		{
			get
			{
				return m_headerFileSection;
			}
		}

		/// <summary>
		/// The section lists are created on first use with the header's counts as capacity, so the
		/// header must already be set. The loops in InitializeSectionsImpl fill them.
		/// </summary>
		public List<EnergyManagementScenarioDataSection> EnergyManagementScenarioDataSections
		{
			get
			{
				if (m_energyManagementScenarioDataSections == null)
				{
					m_energyManagementScenarioDataSections = new List<EnergyManagementScenarioDataSection>(this.HeaderFileSection.GetEnergyManagementScenarioCount());
				}
				return m_energyManagementScenarioDataSections;
			}
		}

		public List<ScenarioPowerMeterAssociationDataSection> ScenarioPowerMeterAssociationDataSections
		{
			get
			{
				if (m_scenarioPowerMeterAssociationDataSections == null)
				{
					m_scenarioPowerMeterAssociationDataSections = new List<ScenarioPowerMeterAssociationDataSection>(this.HeaderFileSection.GetScenarioPowerMeterAssociationCount());
				}
				return m_scenarioPowerMeterAssociationDataSections;
			}
		}

		public List<CrossScenarioPowerMeterSummaryDataSection> CrossScenarioPowerMeterSummaryDataSections
		{
			get
			{
				if (m_crossScenarioPowerMeterSummaryDataSections == null)
				{
					m_crossScenarioPowerMeterSummaryDataSections = new List<CrossScenarioPowerMeterSummaryDataSection>(this.HeaderFileSection.GetPowerMeterCount());
				}
				return m_crossScenarioPowerMeterSummaryDataSections;
			}
		}

		public List<OtherCostDataSection> OtherCostDataSections
		{
			get
			{
				if (m_otherCostDataSections == null)
				{
					m_otherCostDataSections = new List<OtherCostDataSection>(this.HeaderFileSection.GetOtherCostsCount());
				}
				return m_otherCostDataSections;
			}
		}

		public FooterFileSection FooterFileSection
		{
			get
			{
				return m_footerFileSection;
			}
		}

		/// <summary>
		/// The file is opened on first access to the reader, with read sharing so other readers can
		/// open it too.
		/// </summary>
		protected BinaryReader Reader
		{
			get
			{
				if (m_reader == null)
				{
					m_reader = new BinaryReader(Stream);
				}
				return m_reader;
			}
		}

		private System.IO.FileStream Stream
		{
			get
			{
				if (m_stream == null)
				{
					m_stream = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				}
				return m_stream;
			}
		}

		private string FileName
		{
			get
			{
				return m_fileName;
			}
		}
	}
}
