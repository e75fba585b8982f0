using System.IO;

namespace Syrofen.Water.EnergyAggregation.Calculations.ResultsReader.Tests
{
	/// <summary>
	/// Writes a results file in the layout the sections read: scenarios 10 and 20 (meter ids 1, 2
	/// in the first and 2, 1 in the second), each meter with one non-pumping element and as many
	/// pumps as its id, two associations, two meter summaries and two other costs. Each value is
	/// built from the ids around it and its place, so each field reads back a number of its own.
	/// </summary>
	public static class ResultsFileWriter
	{
		public const int MAGIC_NUMBER = 0x02DAD334;

		/// <summary>
		/// longLabel, when given, replaces the label of meter 2, of association 2 and its meter,
		/// and of other cost 2.
		/// </summary>
		public static byte[] Build(int version = 1, string longLabel = null)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(MAGIC_NUMBER);
			writer.Write(version);
			writer.Write(30);
			writer.Write(true);
			writer.Write(0.05);
			writer.Write(20);
			writer.Write(2);
			writer.Write(2);
			writer.Write(2);
			writer.Write(2);
			for (int s = 1; s <= 2; s++)
			{
				writer.Write(s * 10);
				writer.Write("Scenario " + s);
				for (int i = 1; i <= 5; i++)
				{
					writer.Write(s * 10.0 + i);
				}
				writer.Write(28 + s);
				writer.Write(s * 10.0 + 6);
				writer.Write(3600 * s);
				writer.Write(630000000000000000L + s);
				writer.Write(s == 1);
				writer.Write(s + 1);
				writer.Write(2);
				for (int t = 0; t <= s; t++)
				{
					writer.Write(900 * t);
				}
				foreach (int m in s == 1 ? new[] { 1, 2 } : new[] { 2, 1 })
				{
					writer.Write(m);
					writer.Write(m == 2 && longLabel != null ? longLabel : "Meter " + m);
					for (int i = 1; i <= 5; i++)
					{
						writer.Write(s * 100.0 + m * 10 + i);
					}
					writer.Write(1);
					writer.Write(m);
					for (int e = 0; e <= m; e++)
					{
						writer.Write(100 * m + e);
						writer.Write("Element " + e);
						for (int i = 1; i <= 5; i++)
						{
							writer.Write(s * 1000.0 + m * 100 + e * 10 + i);
						}
						writer.Write(e == 0 ? 1 : 2);
						writer.Write(e + 1);
						for (int p = 0; p <= e; p++)
						{
							writer.Write(s * 10000.0 + m * 1000 + e * 100 + p);
						}
					}
				}
			}
			for (int a = 1; a <= 2; a++)
			{
				writer.Write(50 + a);
				writer.Write(a == 2 && longLabel != null ? longLabel : "Association " + a);
				writer.Write(a);
				writer.Write(a == 2 && longLabel != null ? longLabel : "Meter " + a);
				writer.Write(a * 10.0 + 1);
				writer.Write(a * 10.0 + 2);
				writer.Write(a * 10.0 + 3);
			}
			for (int m = 1; m <= 2; m++)
			{
				writer.Write(m);
				writer.Write("Meter " + m);
				for (int i = 1; i <= 6; i++)
				{
					writer.Write(m * 10.0 + i);
				}
			}
			for (int c = 1; c <= 2; c++)
			{
				writer.Write(c == 2 && longLabel != null ? longLabel : "Other cost " + c);
				writer.Write(c);
				writer.Write(c + 0.5);
				writer.Write(c * 100.0);
			}
			writer.Write(MAGIC_NUMBER);
			return stream.ToArray();
		}
	}
}
