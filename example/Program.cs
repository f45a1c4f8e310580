using System;

namespace SellaVia.Measurement.Example
{
	/// <summary>
	/// Reads each command-line argument as a length and prints it in m, cm, mm and inch.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			foreach (string text in args)
			{
				Linear length = null;
				if (Linear.TryParse(text, ref length))
				{
					Console.WriteLine("{0}: {1}, {2}, {3}, {4}", text, length.ToString(Linear.m, true), length.ToString(Linear.cm, true), length.ToString(Linear.mm, true), length.ToString(Linear.Inch, true));
				}
				else
				{
					Console.WriteLine("{0}: this text cannot be read as a length.", text);
				}
			}
		}
	}
}
