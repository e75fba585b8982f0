/*
 * Front end for a results file. Open probes the file with a short-lived reader of its own to check
 * that it exists, starts with the magic number and has a version number. Only for version 1 does
 * it build the EnergyAggregationResultsFile that maps every section. The section properties
 * forward to that object, so they need a successful Open with IsValid true. The ID lookups turn
 * element IDs from the file into list positions, using maps built on first use from the loaded
 * sections and kept for the life of this object.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader
{
	public class EnergyAggregationResultsFileReader
	{
		private string m_fileName;
		private EnergyAggregationResultsFile m_energyAggregationResultsFile;
		private IDictionary<int, int> m_energyManagementScenarioDataSectionIDToIndexMap;
		private IDictionary<int, IDictionary<int, int>> m_scenarioPowerMeterDataSectionIDToIndexMap;
		private IDictionary<int, int> m_crossScenarioPowerMeterSummaryDataSectionIDToIndexMap;
		/// <summary>
		/// Same value the header and footer sections check against.
		/// </summary>
		private const int MAGIC_NUMBER = 0x02DAD334;

		public EnergyAggregationResultsFileReader(string fileName)
		{
			m_fileName = fileName;
		}

		public HeaderFileSection HeaderSection
		{
			get
			{
				return this.EnergyAggregationResultsFile.HeaderFileSection;
			}
		}

		public List<EnergyManagementScenarioDataSection> EnergyManagementScenarioDataSections
		{
			get
			{
				return this.EnergyAggregationResultsFile.EnergyManagementScenarioDataSections;
			}
		}

		public List<ScenarioPowerMeterAssociationDataSection> ScenarioPowerMeterAssociationDataSections
		{
			get
			{
				return this.EnergyAggregationResultsFile.ScenarioPowerMeterAssociationDataSections;
			}
		}

		public List<CrossScenarioPowerMeterSummaryDataSection> CrossScenarioPowerMeterSummaryDataSections
		{
			get
			{
				return this.EnergyAggregationResultsFile.CrossScenarioPowerMeterSummaryDataSections;
			}
		}

		public List<OtherCostDataSection> OtherCostDataSections
		{
			get
			{
				return this.EnergyAggregationResultsFile.OtherCostDataSections;
			}
		}

		public FooterFileSection FooterSection
		{
			get
			{
				return this.EnergyAggregationResultsFile.FooterFileSection;
			}
		}

		public bool Open()
		{
			// The probe reader is closed in finally on every path, including the early returns,
			// before the full file object opens its own stream.
			BinaryReader binaryReader = null;
			int fileVersion = 0;
			try
			{
				if (!System.IO.File.Exists(FileName))
				{
					return false;
				}
				binaryReader = new System.IO.BinaryReader(new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read));
				if (binaryReader.ReadInt32() != MAGIC_NUMBER)
				{
					return false;
				}
				fileVersion = binaryReader.ReadInt32();
			}
			catch
			{
				return false;
			}
			finally
			{
				if (binaryReader != null)
				{
					binaryReader.Close();
				}
			}
			try
			{
				// Any other version builds nothing and still returns true, leaving IsValid false.
				if (fileVersion == 1)
				{
					// A failure inside this constructor, such as a footer whose magic number does
					// not match, is caught below and turned into false with IsValid false.
					m_energyAggregationResultsFile = new EnergyAggregationResultsFile(FileName);
				}
			}
			catch (Exception)
			{
				m_energyAggregationResultsFile = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs an opened file. The ID maps stay cached after Close.
		/// </summary>
		public void Close()
		{
			this.EnergyAggregationResultsFile.Close();
		}

		/// <summary>
		/// An unknown ID throws instead of returning a sentinel, so a missing scenario can't be
		/// mistaken for index 0.
		/// </summary>
		public int GetEnergyManagementScenarioIndexFor(int scenarioID)
		{
			if (EnergyManagementScenarioDataSectionIDToIndexMap.ContainsKey(scenarioID))
			{
				return EnergyManagementScenarioDataSectionIDToIndexMap[scenarioID];
			}
			throw new Exception("Unknown scenarioID in GetEnergyManagementScenarioIndexFor.");
		}

		public int GetScenarioPowerMeterIndexFor(int scenarioID, int powerMeterID)
		{
			// Two levels: the scenario ID picks that scenario's map, then the power meter ID gives
			// the position within that scenario's own ScenarioPowerMeterDataSections, not within
			// the top-level association list.
			if (ScenarioPowerMeterDataSectionIDToIndexMap.ContainsKey(scenarioID))
			{
				IDictionary<int, int> powerMeterIDToIndexMap = ScenarioPowerMeterDataSectionIDToIndexMap[scenarioID];
				if (powerMeterIDToIndexMap.ContainsKey(powerMeterID))
				{
					return powerMeterIDToIndexMap[powerMeterID];
				}
				throw new Exception("Unknown powerMeterID in GetScenarioPowerMeterIndexFor.");
			}
			throw new Exception("Unknown scenarioID in GetScenarioPowerMeterIndexFor.");
		}

		public int GetCrossScenarioPowerMeterIndexFor(int powerMeterID)
		{
			if (CrossScenarioPowerMeterSummaryDataSectionIDToIndexMap.ContainsKey(powerMeterID))
			{
				return CrossScenarioPowerMeterSummaryDataSectionIDToIndexMap[powerMeterID];
			}
			throw new Exception("Unknown powerMeterID in GetCrossScenarioPowerMeterIndexFor.");
		}

		private IDictionary<int, int> BuildEnergyManagementScenarioDataSectionIDToIndexMap()
		{
			// Maps ElementID to list position: scenarios with IDs 7 and 3, in that order, give {7:
			// 0, 3: 1}. A repeated ID makes Add throw, which leaves the map field null, so the
			// next lookup tries the build again.
			IDictionary<int, int> dictionary = new Dictionary<int, int>(EnergyManagementScenarioDataSections.Count);
			for (int i = 0; i < EnergyManagementScenarioDataSections.Count; i++)
			{
				dictionary.Add(EnergyManagementScenarioDataSections[i].ElementID, i);
			}
			return dictionary;
		}

		private IDictionary<int, IDictionary<int, int>> BuildScenarioPowerMeterDataSectionIDToIndexMap()
		{
			// Each scenario gets its own inner map even when it has no power meters, so a known
			// scenario with an unknown meter reports the meter, not the scenario.
			IDictionary<int, IDictionary<int, int>> dictionary = new Dictionary<int, IDictionary<int, int>>(EnergyManagementScenarioDataSections.Count);
			for (int i = 0; i < EnergyManagementScenarioDataSections.Count; i++)
			{
				IDictionary<int, int> powerMeterIDToIndexMap = new Dictionary<int, int>(EnergyManagementScenarioDataSections[i].ScenarioPowerMeterDataSections.Count);
				dictionary.Add(EnergyManagementScenarioDataSections[i].ElementID, powerMeterIDToIndexMap);
				for (int j = 0; j < EnergyManagementScenarioDataSections[i].ScenarioPowerMeterDataSections.Count; j++)
				{
					powerMeterIDToIndexMap.Add(EnergyManagementScenarioDataSections[i].ScenarioPowerMeterDataSections[j].ElementID, j);
				}
			}
			return dictionary;
		}

		private IDictionary<int, int> BuildCrossScenarioPowerMeterSummaryDataSectionIDToIndexMap()
		{
			IDictionary<int, int> dictionary = new Dictionary<int, int>(CrossScenarioPowerMeterSummaryDataSections.Count);
			for (int i = 0; i < CrossScenarioPowerMeterSummaryDataSections.Count; i++)
			{
				dictionary.Add(CrossScenarioPowerMeterSummaryDataSections[i].ElementID, i);
			}
			return dictionary;
		}

		/// <summary>
		/// False before Open, after a failed Open, and after an Open that met a version other than
		/// 1.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return m_energyAggregationResultsFile != null;
			}
		}

		/// <summary>
		/// Built once, on the first lookup, from the sections loaded at that time.
		/// </summary>
		private IDictionary<int, int> EnergyManagementScenarioDataSectionIDToIndexMap
		{
			get
			{
				if (m_energyManagementScenarioDataSectionIDToIndexMap == null)
				{
					m_energyManagementScenarioDataSectionIDToIndexMap = BuildEnergyManagementScenarioDataSectionIDToIndexMap();
				}
				return m_energyManagementScenarioDataSectionIDToIndexMap;
			}
		}

		private IDictionary<int, IDictionary<int, int>> ScenarioPowerMeterDataSectionIDToIndexMap
		{
			get
			{
				if (m_scenarioPowerMeterDataSectionIDToIndexMap == null)
				{
					m_scenarioPowerMeterDataSectionIDToIndexMap = BuildScenarioPowerMeterDataSectionIDToIndexMap();
				}
				return m_scenarioPowerMeterDataSectionIDToIndexMap;
			}
		}

		private IDictionary<int, int> CrossScenarioPowerMeterSummaryDataSectionIDToIndexMap
		{
			get
			{
				if (m_crossScenarioPowerMeterSummaryDataSectionIDToIndexMap == null)
				{
					m_crossScenarioPowerMeterSummaryDataSectionIDToIndexMap = BuildCrossScenarioPowerMeterSummaryDataSectionIDToIndexMap();
				}
				return m_crossScenarioPowerMeterSummaryDataSectionIDToIndexMap;
			}
		}

		private string FileName
		{
			get
			{
				return m_fileName;
			}
		}

		private EnergyAggregationResultsFile EnergyAggregationResultsFile
		{
			get
			{
                return m_energyAggregationResultsFile;
			}
		}
	}
}
