/*
 * Checks the results-file reader against byte images that ResultsFileWriter builds in memory,
 * where each value is made from ids and its place so each field reads back a number of its own.
 * Write puts bytes into a fresh file in the test's folder. Open also requires Open and IsValid to
 * succeed and registers the reader. Dispose closes the registered readers before it deletes the
 * folder. The tests cover accepting and rejecting files, reading each kind of section, reading
 * past labels with a multi-byte length prefix, and finding list indices by element id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader.Tests
{
	/// <summary>
	/// One test a job of the reader, each through EnergyAggregationResultsFileReader on a file
	/// written by ResultsFileWriter.
	/// </summary>
	public class EnergyAggregationResultsFileReaderTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own random folder,
		/// created as the instance is constructed.
		/// </summary>
		private string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		private List<EnergyAggregationResultsFileReader> m_openReaders = new List<EnergyAggregationResultsFileReader>();

		public void Dispose()
		{
			// Readers are closed first because an open reader keeps its file in use, as the first
			// test shows, and that could make the recursive delete fail.
			foreach (EnergyAggregationResultsFileReader reader in m_openReaders)
			{
				reader.Close();
			}
			Directory.Delete(m_folder, true);
		}

		private string Write(byte[] bytes)
		{
			string path = Path.Combine(m_folder, Path.GetRandomFileName());
			File.WriteAllBytes(path, bytes);
			return path;
		}

		private EnergyAggregationResultsFileReader Open(byte[] bytes)
		{
			EnergyAggregationResultsFileReader reader = new EnergyAggregationResultsFileReader(Write(bytes));
			Assert.True(reader.Open());
			Assert.True(reader.IsValid);
			m_openReaders.Add(reader);
			return reader;
		}

		[Fact]
		public void OpenAcceptsAGoodVersionOneFileAndCloseReleasesIt()
		{
			string path = Write(ResultsFileWriter.Build());
			EnergyAggregationResultsFileReader reader = new EnergyAggregationResultsFileReader(path);
			Assert.True(reader.Open());
			Assert.True(reader.IsValid);
			// While the reader is open, an exclusive read-write open of the same file throws, so
			// the reader holds the file; after Close the same open succeeds.
			Assert.Throws<IOException>(() => new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose());
			reader.Close();
			new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

			Assert.False(new EnergyAggregationResultsFileReader(Path.Combine(m_folder, "missing")).Open());
			byte[] wrongSignature = ResultsFileWriter.Build();
			// Flipping the lowest bit of the first byte spoils the leading signature and leaves
			// the rest intact, so only the signature check can reject it.
			wrongSignature[0] ^= 1;
			Assert.False(new EnergyAggregationResultsFileReader(Write(wrongSignature)).Open());
			// Too short to hold the signature, so the first read fails.
			Assert.False(new EnergyAggregationResultsFileReader(Write(new byte[] { 0x34, 0xD3 })).Open());
			// Version 2 with an otherwise good layout passes Open, which leaves the version for
			// IsValid to reject.
			EnergyAggregationResultsFileReader otherVersion = new EnergyAggregationResultsFileReader(Write(ResultsFileWriter.Build(2)));
			Assert.True(otherVersion.Open());
			Assert.False(otherVersion.IsValid);
		}

		[Fact]
		public void OpenRejectsALayoutThatDoesNotEndAtTheFootersSignature()
		{
			byte[] good = ResultsFileWriter.Build();
			// Dropping the last 10 bytes removes the 4-byte footer signature and 6 of the 8 bytes
			// of the last other cost's Cost, so the data runs out.
			byte[] truncated = good.Take(good.Length - 10).ToArray();
			// The 4 extra bytes sit between the last other cost and the footer signature, so the
			// sections read fine but the layout no longer ends at the signature.
			byte[] strayBytes = good.Take(good.Length - 4).Concat(new byte[] { 1, 2, 3, 4 }).Concat(good.Skip(good.Length - 4)).ToArray();
			foreach (byte[] bytes in new[] { truncated, strayBytes })
			{
				EnergyAggregationResultsFileReader reader = new EnergyAggregationResultsFileReader(Write(bytes));
				Assert.False(reader.Open());
				Assert.False(reader.IsValid);
			}
		}

		[Fact]
		public void ReadsTheFieldsAfterLabelsWithALongLengthPrefix()
		{
			// BinaryWriter prefixes a string with its length in 7-bit groups, so a length of 152
			// takes two bytes where the short labels take one; a reader that took the prefix as
			// one byte would misplace every field after it.
			string longLabel = new string('L', 152);
			EnergyAggregationResultsFileReader reader = Open(ResultsFileWriter.Build(1, longLabel));
			// Scenario 10 holds meters 1 then 2, so index 1 is meter 2, the one with the long
			// label; 121 and 125 come from 100 × scenario 1 + 10 × meter 2 + places 1 and 5.
			ScenarioPowerMeterDataSection meter = reader.EnergyManagementScenarioDataSections[0].ScenarioPowerMeterDataSections[1];
			Assert.Equal(longLabel, meter.ElementLabel);
			Assert.Equal(new[] { 121.0, 125 }, new[] { meter.PeakUsageInkW, meter.BillingPeriodUsageInkWh });
			Assert.Equal(new[] { 200, 201, 202 }, meter.ScenarioEnergyUseElementDataSections.Select(e => e.ElementID));
			// Scenario 20, the first summary and other cost 2 all lie after long labels, so
			// reading them right shows the reader stayed in step to the end.
			Assert.Equal(20, reader.EnergyManagementScenarioDataSections[1].ElementID);
			ScenarioPowerMeterAssociationDataSection association = reader.ScenarioPowerMeterAssociationDataSections[1];
			Assert.Equal(new[] { longLabel, longLabel }, new[] { association.ElementLabel, association.PowerMeterElementLabel });
			Assert.Equal(new[] { 21.0, 22, 23 }, new[] { association.AverageEnergyCostPerDay, association.BillingPeriodEnergyCost, association.PeakDemandCharge });
			Assert.Equal(1, reader.CrossScenarioPowerMeterSummaryDataSections[0].ElementID);
			OtherCostDataSection otherCost = reader.OtherCostDataSections[1];
			Assert.Equal(longLabel, otherCost.OtherCostLabel);
			Assert.Equal(2, otherCost.CostType);
			Assert.Equal(new[] { 2.5, 200 }, new[] { otherCost.Factor, otherCost.Cost });
		}

		[Fact]
		public void ReadsTheHeader()
		{
			HeaderFileSection header = Open(ResultsFileWriter.Build()).HeaderSection;
			Assert.Equal(1, header.GetFileVersion());
			Assert.Equal(30, header.GetBillingPeriodInDays());
			Assert.True(header.GetCalculateNPV());
			Assert.Equal(0.05, header.GetInterestRate());
			Assert.Equal(20, header.GetNumberOfYears());
			Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { header.GetEnergyManagementScenarioCount(), header.GetScenarioPowerMeterAssociationCount(), header.GetOtherCostsCount(), header.GetPowerMeterCount() });
		}

		[Fact]
		public void ReadsTheScenariosAndTheirTimes()
		{
			List<EnergyManagementScenarioDataSection> scenarios = Open(ResultsFileWriter.Build()).EnergyManagementScenarioDataSections;
			Assert.Equal(new[] { 10, 20 }, scenarios.Select(s => s.ElementID));
			Assert.True(scenarios[0].UseForPeak);
			EnergyManagementScenarioDataSection scenario = scenarios[1];
			Assert.Equal("Scenario 2", scenario.ElementLabel);
			// Scenario 2 gives 20 + place for the five usage fields (21 to 25) and for the
			// percentage (26), and 3600 × 2 = 7200 for the start time; the billing days sit
			// between usage and percentage and are checked apart.
			Assert.Equal(new[] { 21.0, 22, 23, 24, 25, 26, 7200 }, new[] { scenario.CumulativeUsageInkWh, scenario.AverageUsagePerDayInKWh, scenario.BillingPeriodUsageInkWh, scenario.WeightedBillingPeriodUsageInkWh, scenario.PeakUsageInkW, scenario.PercentOfBillingPeriod, scenario.AnalysisStartTime });
			Assert.Equal(30, scenario.BillingPeriodInDays);
			Assert.Equal(630000000000000002L, scenario.AnalysisBaseDate);
			Assert.False(scenario.UseForPeak);
			Assert.Equal(3, scenario.NumberOfTimes);
			Assert.Equal(new[] { 0, 900, 1800 }, Enumerable.Range(0, 3).Select(scenario.TimesDataSection.TimeAt));
		}

		[Fact]
		public void ReadsEachScenariosPowerMetersElementsAndPowers()
		{
			List<ScenarioPowerMeterDataSection> meters = Open(ResultsFileWriter.Build()).EnergyManagementScenarioDataSections[1].ScenarioPowerMeterDataSections;
			Assert.Equal(new[] { 2, 1 }, meters.Select(m => m.ElementID));
			ScenarioPowerMeterDataSection meter = meters[0];
			Assert.Equal("Meter 2", meter.ElementLabel);
			Assert.Equal(new[] { 221.0, 222, 223, 224, 225 }, new[] { meter.PeakUsageInkW, meter.AverageUsageInKW, meter.CumulativeUsageInkWh, meter.AverageUsePerDayInkWh, meter.BillingPeriodUsageInkWh });
			Assert.Equal(new[] { 1, 2, 3 }, new[] { meter.NumberOfNonPumpingEnergyUseElements, meter.NumberOfPumpEnergyUseElements, meter.NumberOfScenarioEnergyUseElements });
			Assert.Equal(new[] { 1, 2, 2 }, meter.ScenarioEnergyUseElementDataSections.Select(e => e.ScenarioEnergyUseElementType));
			ScenarioEnergyUseElementDataSection element = meter.ScenarioEnergyUseElementDataSections[2];
			Assert.Equal(202, element.ElementID);
			Assert.Equal("Element 2", element.ElementLabel);
			// Element 2 of meter 2 in scenario 2 gives 2000 + 200 + 20 + place, 2221 to 2225; its
			// three powers are 22200 plus the power's index.
			Assert.Equal(new[] { 2221.0, 2222, 2223, 2224, 2225 }, new[] { element.PeakUsageInkW, element.AverageUsageInKW, element.CumulativeUsageInkWh, element.AverageUsagePerDayInKWh, element.BillingPeriodUsageInkWh });
			Assert.Equal(3, element.NumberOfPowers);
			Assert.Equal(new[] { 22200.0, 22201, 22202 }, Enumerable.Range(0, 3).Select(element.PowersDataSection.PowerAt));
		}

		[Fact]
		public void ReadsTheScenarioPowerMeterAssociations()
		{
			ScenarioPowerMeterAssociationDataSection association = Open(ResultsFileWriter.Build()).ScenarioPowerMeterAssociationDataSections[1];
			Assert.Equal(52, association.ElementID);
			Assert.Equal("Association 2", association.ElementLabel);
			Assert.Equal(2, association.PowerMeterElementID);
			Assert.Equal("Meter 2", association.PowerMeterElementLabel);
			Assert.Equal(new[] { 21.0, 22, 23 }, new[] { association.AverageEnergyCostPerDay, association.BillingPeriodEnergyCost, association.PeakDemandCharge });
		}

		[Fact]
		public void ReadsTheCrossScenarioPowerMeterSummaries()
		{
			CrossScenarioPowerMeterSummaryDataSection summary = Open(ResultsFileWriter.Build()).CrossScenarioPowerMeterSummaryDataSections[1];
			Assert.Equal(2, summary.ElementID);
			Assert.Equal("Meter 2", summary.ElementLabel);
			Assert.Equal(new[] { 21.0, 22, 23, 24, 25, 26 }, new[] { summary.AverageEnergyUsePerDayTotal, summary.EnergyUseBillingPeriodTotal, summary.AverageEnergyCostPerDayTotal, summary.EnergyCostBillingPeriodTotal, summary.PeakPower, summary.PeakCost });
		}

		[Fact]
		public void ReadsTheOtherCosts()
		{
			OtherCostDataSection otherCost = Open(ResultsFileWriter.Build()).OtherCostDataSections[1];
			Assert.Equal("Other cost 2", otherCost.OtherCostLabel);
			Assert.Equal(2, otherCost.CostType);
			Assert.Equal(new[] { 2.5, 200 }, new[] { otherCost.Factor, otherCost.Cost });
		}

		[Fact]
		public void FindsListIndicesByElementID()
		{
			EnergyAggregationResultsFileReader reader = Open(ResultsFileWriter.Build());
			Assert.Equal(1, reader.GetEnergyManagementScenarioIndexFor(20));
			// Meter indices are found within the given scenario's own list: meter 2 is at index 1
			// under scenario 10 and at index 0 under scenario 20.
			Assert.Equal(1, reader.GetScenarioPowerMeterIndexFor(10, 2));
			Assert.Equal(0, reader.GetScenarioPowerMeterIndexFor(20, 2));
			Assert.Equal(1, reader.GetCrossScenarioPowerMeterIndexFor(2));
			// Assert.Throws in xUnit matches the exact type, so each missing id (scenario 2, meter
			// 3 in scenario 10, any meter under scenario 2, summary 3) must throw plain Exception.
			Assert.Throws<Exception>(() => reader.GetEnergyManagementScenarioIndexFor(2));
			Assert.Throws<Exception>(() => reader.GetScenarioPowerMeterIndexFor(10, 3));
			Assert.Throws<Exception>(() => reader.GetScenarioPowerMeterIndexFor(2, 1));
			Assert.Throws<Exception>(() => reader.GetCrossScenarioPowerMeterIndexFor(3));
		}
	}
}
