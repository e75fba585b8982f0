/*
 * Opens the results file named on the command line and prints every section to standard output:
 * the header, then each scenario with its times and power meters, each meter's energy-use elements
 * and their powers, and after all scenarios the meter associations, the cross-scenario meter
 * summaries and the other costs. The exit code tells the cases apart: 2 for a wrong argument
 * count, 1 when the file cannot be opened or is not valid, and 0 after printing everything.
 * Sections are read from the reader only after Open and IsValid both succeed, and Close ends its
 * use.
 */
using System;
using Syrofen.Water.EnergyAggregation.Calculations.ResultsReader;

namespace ResultsReaderExample
{
	/// <summary>
	/// Prints every section of the results file named by the first argument.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Exactly one argument is accepted; none or several give the usage message and exit
			// code 2, which is kept apart from the code 1 used for a bad file.
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: ResultsReaderExample <results file>");
				return 2;
			}
			EnergyAggregationResultsFileReader reader = new EnergyAggregationResultsFileReader(args[0]);
			// The || stops early, so IsValid is asked only after Open succeeded; a file with the
			// right signature but another version opens yet is not valid, and both cases end here
			// with exit code 1.
			if (!reader.Open() || !reader.IsValid)
			{
				Console.Error.WriteLine("Not a readable version-1 results file: " + args[0]);
				return 1;
			}
			HeaderFileSection header = reader.HeaderSection;
			Console.WriteLine("Header: version {0}, billing period {1} days, calculate NPV {2}, interest rate {3}, {4} years",
				header.GetFileVersion(), header.GetBillingPeriodInDays(), header.GetCalculateNPV(), header.GetInterestRate(), header.GetNumberOfYears());
			// Each scenario holds its own list of meters, so one meter id can appear under several
			// scenarios and is printed once per scenario.
			foreach (EnergyManagementScenarioDataSection scenario in reader.EnergyManagementScenarioDataSections)
			{
				Console.WriteLine("Scenario {0} '{1}': cumulative {2} kWh, average per day {3} kWh, billing period {4} kWh, weighted billing period {5} kWh, peak {6} kW, billing period {7} days ({8} %), analysis start time {9}, base date {10}, use for peak {11}",
					scenario.ElementID, scenario.ElementLabel, scenario.CumulativeUsageInkWh, scenario.AverageUsagePerDayInKWh, scenario.BillingPeriodUsageInkWh, scenario.WeightedBillingPeriodUsageInkWh,
					scenario.PeakUsageInkW, scenario.BillingPeriodInDays, scenario.PercentOfBillingPeriod, scenario.AnalysisStartTime, scenario.AnalysisBaseDate, scenario.UseForPeak);
				// NumberOfTimes bounds the index passed to TimeAt, which counts from 0; for a
				// scenario with three times the loop reads indices 0, 1 and 2.
				for (int i = 0; i < scenario.NumberOfTimes; i++)
				{
					Console.WriteLine("  time {0}: {1}", i, scenario.TimesDataSection.TimeAt(i));
				}
				foreach (ScenarioPowerMeterDataSection meter in scenario.ScenarioPowerMeterDataSections)
				{
					Console.WriteLine("  Power meter {0} '{1}': peak {2} kW, average {3} kW, cumulative {4} kWh, average per day {5} kWh, billing period {6} kWh, {7} non-pumping and {8} pump elements",
						meter.ElementID, meter.ElementLabel, meter.PeakUsageInkW, meter.AverageUsageInKW, meter.CumulativeUsageInkWh, meter.AverageUsePerDayInkWh, meter.BillingPeriodUsageInkWh,
						meter.NumberOfNonPumpingEnergyUseElements, meter.NumberOfPumpEnergyUseElements);
					foreach (ScenarioEnergyUseElementDataSection element in meter.ScenarioEnergyUseElementDataSections)
					{
						Console.WriteLine("    Element {0} '{1}' (type {2}): peak {3} kW, average {4} kW, cumulative {5} kWh, average per day {6} kWh, billing period {7} kWh",
							element.ElementID, element.ElementLabel, element.ScenarioEnergyUseElementType, element.PeakUsageInkW, element.AverageUsageInKW, element.CumulativeUsageInkWh,
							element.AverageUsagePerDayInKWh, element.BillingPeriodUsageInkWh);
						// Powers are indexed the same way, with NumberOfPowers as the bound for
						// PowerAt.
						for (int i = 0; i < element.NumberOfPowers; i++)
						{
							Console.WriteLine("      power {0}: {1} kW", i, element.PowersDataSection.PowerAt(i));
						}
					}
				}
			}
			foreach (ScenarioPowerMeterAssociationDataSection association in reader.ScenarioPowerMeterAssociationDataSections)
			{
				Console.WriteLine("Association {0} '{1}': power meter {2} '{3}', average cost per day {4}, billing period cost {5}, peak demand charge {6}",
					association.ElementID, association.ElementLabel, association.PowerMeterElementID, association.PowerMeterElementLabel,
					association.AverageEnergyCostPerDay, association.BillingPeriodEnergyCost, association.PeakDemandCharge);
			}
			foreach (CrossScenarioPowerMeterSummaryDataSection summary in reader.CrossScenarioPowerMeterSummaryDataSections)
			{
				Console.WriteLine("Power meter summary {0} '{1}': average use per day {2}, billing period use {3}, average cost per day {4}, billing period cost {5}, peak power {6}, peak cost {7}",
					summary.ElementID, summary.ElementLabel, summary.AverageEnergyUsePerDayTotal, summary.EnergyUseBillingPeriodTotal, summary.AverageEnergyCostPerDayTotal,
					summary.EnergyCostBillingPeriodTotal, summary.PeakPower, summary.PeakCost);
			}
			foreach (OtherCostDataSection otherCost in reader.OtherCostDataSections)
			{
				Console.WriteLine("Other cost '{0}': type {1}, factor {2}, cost {3}", otherCost.OtherCostLabel, otherCost.CostType, otherCost.Factor, otherCost.Cost);
			}
			// Close releases the file, which the reader keeps open through all the reads above.
			reader.Close();
			return 0;
		}
	}
}
