using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.CompilerServices;

namespace SellaVia.Measurement
{
	/// <summary>
	/// Base of all measurement types. T is the type itself, U its unit. The value is kept once, in
	/// the base unit, whose factor is 1.
	/// </summary>
	[Serializable]
	public abstract class MeasurementBase<T, U> where T : MeasurementBase<T, U>, new() where U : MeasurementUnit<T>
	{
		private double baseValue;

		/// <summary>
		/// The value in the given unit. The indexer is named Value because MeasurementConverter
		/// reads it through its getter get_Value.
		/// </summary>
		[IndexerName("Value")]
		public double this[U unit]
		{
			get
			{
				return this.baseValue * unit.Factor;
			}
			set
			{
				this.baseValue = value / unit.Factor;
			}
		}

		/// <summary>
		/// Reads a number and a unit symbol, blanks between them optional, e.g. 2.5 m or 12 lbf ft.
		/// The symbol must equal the Symbol of one of T's public static unit fields.
		/// </summary>
		public static T Parse(string text)
		{
			string message = string.Format("Conversion of the strings <{0}> is not possible.", text.Trim());
			Match match = Regex.Match(text, "^\\s*(-?[\\d.,]+)\\s*(\\S.*?)\\s*$");
			if (match.Success)
			{
				foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					U unit = field.GetValue(null) as U;
					if (unit != null && unit.Symbol == match.Groups[2].Value)
					{
						T ret = new T();
						try
						{
							ret[unit] = Conversions.ToDouble(match.Groups[1].Value);
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							throw new ApplicationException(message, ex);
						}
						return ret;
					}
				}
			}
			throw new ApplicationException(message);
		}

		/// <summary>
		/// On failure result is set to null and false is returned. No exception escapes.
		/// </summary>
		public static bool TryParse(string text, ref T result)
		{
			try
			{
				result = Parse(text);
				return true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				result = null;
				ProjectData.ClearProjectError();
				return false;
			}
		}

		/// <summary>
		/// Prints the full double, followed by a blank and the symbol when showUnitSymbol is true.
		/// </summary>
		public virtual string ToString(U unit, bool showUnitSymbol)
		{
			if (showUnitSymbol)
			{
				return string.Format("{0} {1}", this[unit], unit.Symbol);
			}
			return string.Format("{0}", this[unit]);
		}
	}
}
