using System;

namespace SellaVia.Measurement
{
	/// <summary>
	/// A unit of a measurement type: its symbol, its long name and its factor, the number of this
	/// unit that equal one base unit. Every unit is at run time a MeasurementUnit of T.
	/// </summary>
	public abstract class MeasurementUnit
	{
		public string Symbol { get; }

		public string Name { get; }

		public double Factor { get; }

		protected MeasurementUnit(string symbol, string name, double factor)
		{
			this.Symbol = symbol;
			this.Name = name;
			this.Factor = factor;
		}
	}

	/// <summary>
	/// A unit of the measurement type T.
	/// </summary>
	public class MeasurementUnit<T> : MeasurementUnit
	{
		public MeasurementUnit(string symbol, string name, double factor) : base(symbol, name, factor)
		{
		}
	}
}
