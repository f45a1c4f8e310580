/*
 * Defines quantity types for force per area, moment per length, moment, angle, fourth-power
 * length, length and force per length. Each type is a MeasurementBase subclass whose static
 * MeasurementUnit fields carry a symbol, a German name and a scale factor. MeasurementConverter
 * turns user text into a number in a requested unit. Plain numerals pass through unchanged. Any
 * other text is handed by reflection to a static Parse found on the unit's measurement type, and
 * the result is read back through a getter that takes the unit. Linear also parses foot and inch
 * notation, and several types override ToString to choose a number format from the unit's Name.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace SellaVia.Measurement
{
	/// <summary>
	/// Force per area. N/mm², MN/m² and MPa all have factor 1, so each factor is how many of that
	/// unit make one N/mm²: 100 for N/cm² and about 145.04 for psi.
	/// </summary>
	[Serializable]
	public class Distributedload : MeasurementBase<Distributedload, MeasurementUnit<Distributedload>>
	{
		public static readonly MeasurementUnit<Distributedload> N_mm2 = new MeasurementUnit<Distributedload>("N/mm²", "Newton pro Quadrat-Millimeter", 1d);

		public static readonly MeasurementUnit<Distributedload> N_cm2 = new MeasurementUnit<Distributedload>("N/cm²", "Newton pro Quadrat-Zentimeter", 1.0E+02d);

		public static readonly MeasurementUnit<Distributedload> kN_mm2 = new MeasurementUnit<Distributedload>("kN/mm²", "Kilonewton pro Quadrat-Millimeter", 0.001);

		public static readonly MeasurementUnit<Distributedload> kN_cm2 = new MeasurementUnit<Distributedload>("kN/cm²", "Kilonewton pro Quadrat-Zentimeter", 0.1d);

		public static readonly MeasurementUnit<Distributedload> kN_m2 = new MeasurementUnit<Distributedload>("kN/m²", "Kilonewton pro Quadrat-Meter", 1.0E+03d);

		public static readonly MeasurementUnit<Distributedload> MN_cm2 = new MeasurementUnit<Distributedload>("MN/cm²", "Meganewton pro Quadrat-Zentimeter", 0.0001d);

		public static readonly MeasurementUnit<Distributedload> MN_m2 = new MeasurementUnit<Distributedload>("MN/m²", "Meganewton pro Quadrat-Meter", 1.0d);

		public static readonly MeasurementUnit<Distributedload> MPa = new MeasurementUnit<Distributedload>("MPa", "Megapascal", 1.0d);

		public static readonly MeasurementUnit<Distributedload> psi = new MeasurementUnit<Distributedload>("psi", "Pounds pro Inch", 145.03773773021679d);

	}

	public class MeasurementConverter
	{
		/// <summary>
		/// Built once, when the class is first initialised, from the thread culture's currency
		/// decimal separator at that moment; later culture changes do not alter it. Under a comma
		/// culture, "-12,5" and "12," match, but "1.000,5", "+3" and "12 mm" do not.
		/// </summary>
		private static string ComparePattern = string.Format("^\\-?\\d+{0}?\\d*$", Regex.Escape(Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
		private static Regex reg = new Regex(ComparePattern);


		/// <summary>
		/// Returns text as a plain number in unit. A null value fails at Trim with a
		/// NullReferenceException before any wrapping.
		/// </summary>
		public static double Parse(string value, MeasurementUnit unit)
		{
			value = value.Trim();
			if (MeasurementConverter.reg.IsMatch(value))
			{
				// A bare numeral is taken as already expressed in unit and is returned without
				// scaling.
				return Conversions.ToDouble(value);
			}
			// unit must be a constructed generic such as MeasurementUnit<Linear>. Its type
			// argument names the measurement class, which needs a public parameterless constructor
			// for CreateInstance.
			Type measurementType = unit.GetType().GetGenericArguments()[0];
			object measurement = Activator.CreateInstance(measurementType);
			// FlattenHierarchy lets the lookup find a public static Parse declared on a base class
			// when the measurement class has none of its own.
			MethodInfo method = measurement.GetType().GetMethod("Parse", BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod);
			string[] parameters = new string[]{ value };
			object parsed = null;
			try
			{
				// A failed parse, or a null method from the lookup, surfaces as one
				// ApplicationException naming the text and the unit symbol, with the original kept
				// as its inner exception.
				parsed = method.Invoke(measurement, parameters);
			}
			catch(Exception ex)
			{
				ProjectData.SetProjectError(ex);
				throw new ApplicationException("Conversion of the strings " + value + " in the type " + unit.Symbol + " is not possible.", ex);
			}
			// Reads the parsed quantity back in unit. It uses the first method found whose name
			// contains get_Value and that has a parameter of exactly unit's runtime type.
			MethodInfo[] methods = parsed.GetType().GetMethods();
			for (int i = 0; i < methods.Length; i++)
			{
				MethodInfo m = methods[i];
				if (m.Name.Contains("get_Value"))
				{
					ParameterInfo[] getterParameters = m.GetParameters();
					int j = 0;
					while (j < getterParameters.Length)
					{
						ParameterInfo p = getterParameters[j];
						if (unit.GetType() == p.ParameterType)
						{
							object[] getterArguments = new object[]{ unit };
							return Conversions.ToDouble(m.Invoke(parsed, getterArguments));
						}
						j++;
					}
				}
			}

			return Conversions.ToDouble(value);
		}

		/// <summary>
		/// Any exception from Parse, including one for null text, gives false with result set to 0.
		/// ClearProjectError resets the VB error state recorded just before, since the exception is
		/// swallowed here.
		/// </summary>
		public static bool TryParse(string value, MeasurementUnit unit, ref double result)
		{
			bool flag;
			try
			{
				result = MeasurementConverter.Parse(value, unit);
				flag = true;
			}
			catch(Exception ex)
			{
				ProjectData.SetProjectError(ex);
				result = 0.0;
				flag = false;
				ProjectData.ClearProjectError();
			}
			return flag;
		}
	}

	/// <summary>
	/// Moment per length. Nmm/mm and Ncm/cm both reduce to newtons and share factor 1, and the kilo
	/// and mega variants scale by 0.001 and 1E-06 whichever length they use.
	/// </summary>
	[Serializable]
	public class LineMoment : MeasurementBase<LineMoment, MeasurementUnit<LineMoment>>
	{
		public static readonly MeasurementUnit<LineMoment> Nmm_mm = new MeasurementUnit<LineMoment>("Nmm/mm", "NewtonMillimeter pro Milimeter", 1d);

		public static readonly MeasurementUnit<LineMoment> Ncm_cm = new MeasurementUnit<LineMoment>("Ncm/cm", "NewtonZentimeter pro Zentimeter", 1d);

		public static readonly MeasurementUnit<LineMoment> kNmm_mm = new MeasurementUnit<LineMoment>("kNmm/mm", "KilonewtonMillimeter pro Milimeter", 0.001);

		public static readonly MeasurementUnit<LineMoment> kNcm_cm = new MeasurementUnit<LineMoment>("kNcm/cm", "KilonewtonZentimeter pro Zentimeter", 0.001);

		public static readonly MeasurementUnit<LineMoment> kNm_m = new MeasurementUnit<LineMoment>("kNm/m", "KilonewtonMeter pro Meter", 0.001);

		public static readonly MeasurementUnit<LineMoment> MNcm_cm = new MeasurementUnit<LineMoment>("MNcm/cm", "MeganewtonZentimeter pro Zentimeter", 1E-06d);

		public static readonly MeasurementUnit<LineMoment> MNm_m = new MeasurementUnit<LineMoment>("MNm/m", "MeganewtonMeter pro Meter", 1E-06d);

	}

	/// <summary>
	/// Moment based on Nmm. Nm and kNmm are both 0.001, kNm is 1E-06, and the pound-force units are
	/// about 0.000738 per lbf ft and 0.00885 per lbf in.
	/// </summary>
	[Serializable]
	public class PointMoment : MeasurementBase<PointMoment, MeasurementUnit<PointMoment>>
	{
		public static readonly MeasurementUnit<PointMoment> Nmm = new MeasurementUnit<PointMoment>("Nmm", "NewtonMillimeter", 1d);

		public static readonly MeasurementUnit<PointMoment> Ncm = new MeasurementUnit<PointMoment>("Ncm", "NewtonZentimeter", 0.1d);

		public static readonly MeasurementUnit<PointMoment> Nm = new MeasurementUnit<PointMoment>("Nm", "NewtonMeter", 0.001);

		public static readonly MeasurementUnit<PointMoment> kNmm = new MeasurementUnit<PointMoment>("kNmm", "KilonewtonMillimeter", 0.001);

		public static readonly MeasurementUnit<PointMoment> kNcm = new MeasurementUnit<PointMoment>("kNcm", "KilonewtonZentimeter", 0.0001);

		public static readonly MeasurementUnit<PointMoment> kNm = new MeasurementUnit<PointMoment>("kNm", "KilonewtonMeter", 1E-06d);

		public static readonly MeasurementUnit<PointMoment> MNcm = new MeasurementUnit<PointMoment>("MNcm", "MeganewtonZentimeter", 1E-07d);

		public static readonly MeasurementUnit<PointMoment> MNm = new MeasurementUnit<PointMoment>("MNm", "MeganewtonMeter", 1E-09d);

		public static readonly MeasurementUnit<PointMoment> lbfft = new MeasurementUnit<PointMoment>("lbf ft", "Poundforce feed", 0.00073757191326154295d);

		public static readonly MeasurementUnit<PointMoment> lbfin = new MeasurementUnit<PointMoment>("lbf in", "Poundforce inch", 0.0088507460000000008d);

		/// <summary>
		/// Only the unit whose Name is exactly KilonewtonMeter, compared case-sensitively, is
		/// limited to two decimals, so 12.3456 prints as 12.35 kNm. Every other unit prints the
		/// value's default text.
		/// </summary>
		public override string ToString(MeasurementUnit<PointMoment> unit, bool showUnitSymbol)
        {
			if (showUnitSymbol)
			{
				string text = unit.Name;
				if (Operators.CompareString(text, "KilonewtonMeter", false) == 0)
				{
					return string.Format("{0:0.##} {1}", this[unit], unit.Symbol);
				}
				return string.Format("{0} {1}", this[unit], unit.Symbol);
			}
			string text2 = unit.Name;
			if (Operators.CompareString(text2, "KilonewtonMeter", false) == 0)
			{
				return string.Format("{0:0.##}", this[unit]);
			}
			return string.Format("{0}", this[unit]);
		}
	}

	/// <summary>
	/// Angle based on degrees. RAD is π/180 and GON is 10/9, each being that unit's amount per
	/// degree.
	/// </summary>
	[Serializable]
	public class Degree : MeasurementBase<Degree, MeasurementUnit<Degree>>
	{
		public static readonly MeasurementUnit<Degree> DEG = new MeasurementUnit<Degree>("°", "Grad", 1.0d);

		public static readonly MeasurementUnit<Degree> RAD = new MeasurementUnit<Degree>("rad", "Radiant", 0.017453292519943295d);

		public static readonly MeasurementUnit<Degree> GON = new MeasurementUnit<Degree>("gon", "Gon", 1.1111111111111112d);
		
	}

	/// <summary>
	/// Fourth-power length based on m4. Each tenfold step down in length multiplies the factor by
	/// 10^4, so cm4 is 1E+08.
	/// </summary>
	[Serializable]
	public class Inertia : MeasurementBase<Inertia, MeasurementUnit<Inertia>>
	{
		public static readonly MeasurementUnit<Inertia> m4 = new MeasurementUnit<Inertia>("m4", "m^4", 1.0d);

		public static readonly MeasurementUnit<Inertia> dm4 = new MeasurementUnit<Inertia>("dm4", "dm^4", 1.0E+04d);

		public static readonly MeasurementUnit<Inertia> cm4 = new MeasurementUnit<Inertia>("cm4", "cm^4", 1.0E+08d);

		public static readonly MeasurementUnit<Inertia> mm4 = new MeasurementUnit<Inertia>("mm4", "mm^4", 1.0E+12d);
		
	}

	/// <summary>
	/// Length based on metres. Each factor is the count of that unit in one metre, e.g. 100 for cm
	/// and about 39.37 for inch.
	/// </summary>
	[Serializable]
	public class Linear : MeasurementBase<Linear, MeasurementUnit<Linear>>
	{
		public static readonly MeasurementUnit<Linear> m = new MeasurementUnit<Linear>("m", "Meter", 1d);

		public static readonly MeasurementUnit<Linear> cm = new MeasurementUnit<Linear>("cm", "Zentimeter", 1.0E+02d);

		public static readonly MeasurementUnit<Linear> mm = new MeasurementUnit<Linear>("mm", "Millimeter", 1.0E+03d);

		public static readonly MeasurementUnit<Linear> km = new MeasurementUnit<Linear>("km", "Kilometer", 0.001d);

		public static readonly MeasurementUnit<Linear> µm = new MeasurementUnit<Linear>("µm", "Mikrometer", 1.0E+06d);

		public static readonly MeasurementUnit<Linear> Inch = new MeasurementUnit<Linear>("inch", "Zoll", 39.370078740157481d);

		public static readonly MeasurementUnit<Linear> Feet = new MeasurementUnit<Linear>("ft", "Fuß", 3.2808398950131235d);

		public static readonly MeasurementUnit<Linear> Yard = new MeasurementUnit<Linear>("yard", "Yard", 1.0936132983377078d);

		public static readonly MeasurementUnit<Linear> Mile = new MeasurementUnit<Linear>("mi", "Landmeile", 0.00062137119223733397d);

		public static readonly MeasurementUnit<Linear> NauticalMile = new MeasurementUnit<Linear>("nm", "Nautische Meile", 0.00053992764969494091d);

		public static readonly MeasurementUnit<Linear> Point = new MeasurementUnit<Linear>("pt", "Punkt", 2834.6456692913389d);

		/// <summary>
		/// Text containing an apostrophe is read as feet and inches and must be used up completely;
		/// any other text goes to the base Parse. For example, "5'6''" matches 5' and 6'', giving 5
		/// × 30.48 + 6 × 2.54 = 167.64 cm.
		/// </summary>
		public static new Linear Parse(string text)
		{
			checked
			{
				if (text.Contains("'"))
				{
					// Every failure in this block, including the incomplete-evaluation error
					// below, is rewrapped by the catch. Callers therefore see the outer message,
					// with the first error as inner exception.
					try
					{
						string RemainingText = text;
						// The trailing space lets the look-ahead '(?=[^']) match a foot mark at the
						// very end of the text. Without it, "5'" would yield no match.
						text += " ";
						// The four alternatives are a decimal foot value, a fractional foot value,
						// a decimal inch value and a fractional inch value. A fraction may carry a
						// whole-number prefix and brackets, e.g. 5 (1/2)''. The look-ahead leaves
						// the character after a foot mark to the next match, so 5'6'' reads too.
						string Pattern = "(\\d+[,|\\.]?\\d*'(?=[^']))|(\\d*\\s*\\(*\\d+\\/\\d+\\)*'(?=[^']))|(\\d+[,|\\.]?\\d*'')|(\\d*\\s*\\(*\\d+\\/\\d+\\)*'')";
						Regex Footins = new Regex(Pattern);
						double result = 0d;
						IEnumerator enumerator = null;
						try
						{
							enumerator = Footins.Matches(text).GetEnumerator();
							while (enumerator.MoveNext())
							{
								Match match = (Match)enumerator.Current;
								string footin = match.Value;
								// A match without a double mark is a foot value. Inches count 2.54
								// cm each, feet 30.48 cm.
								double weight2cm = 2.54;
								if (!footin.Contains("''"))
								{
									weight2cm = 30.48;
								}
								// The fraction is read first and cut out of footin, so the later
								// number search finds only the whole-number prefix. "5 (1/2)''"
								// gives 0.5, then 5, so 5.5 × 2.54 = 13.97 cm.
								string matchPattern = "\\(*\\d+\\/\\d+\\)*";
								double value = 0d;
								match = Regex.Match(footin, matchPattern);
								if (match.Success)
								{
									// RemainingText records which input was consumed. Only the
									// first occurrence of the matched text is removed, as the
									// matches are read left to right.
									RemainingText = new Regex(Regex.Escape(match.Value)).Replace(RemainingText, "", 1);
									footin = footin.Replace(match.Value, "");
									string bruch2 = match.Value.Replace("(", "").Replace(")", "").Trim();
									string[] zaehlNenn2 = bruch2.Split('/');
									if (zaehlNenn2.Length == 2)
									{
										// A zero denominator yields infinity rather than an
										// exception, since this is double division.
										value = Conversions.ToDouble(zaehlNenn2[0]) / Conversions.ToDouble(zaehlNenn2[1]);
									}
								}
								matchPattern = "\\d+[,|\\.]?\\d*";
								match = Regex.Match(footin, matchPattern);
								if (match.Success)
								{
									RemainingText = new Regex(Regex.Escape(match.Value)).Replace(RemainingText, "", 1);
									value += Conversions.ToDouble(match.Value);
								}
								value *= weight2cm;
								result += value;
							}
						}
						finally
						{
							if (enumerator is IDisposable)
							{
								(enumerator as IDisposable).Dispose();
							}
						}
						// Whatever remains after removing marks and spaces was covered by no
						// match. The x in "5'x" is left over, for instance, and raises the error
						// below.
						RemainingText = RemainingText.Replace("'", "").Replace(" ", "");
						if (RemainingText.Length == 0)
						{
							Linear ret = new Linear();
							// The sum is in centimetres, so it is stored through the cm unit.
							ret[Linear.cm] = result;
							return ret;
						}
						throw new ApplicationException(string.Format("The expression <{0}> could not be fully evaluated.", text.Trim()));
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						throw new ApplicationException(string.Format("Conversion of the strings <{0}> is not possible.", text.Trim()), ex);
					}
				}
				return MeasurementBase<Linear, MeasurementUnit<Linear>>.Parse(text);
			}
		}

		/// <summary>
		/// Returns false and sets result to null on any exception from Linear.Parse.
		/// </summary>
		public static new bool TryParse(string text, ref Linear result)
		{
			bool flag;
			try
			{
				result = Linear.Parse(text);
				flag = true;
			}
			catch(Exception ex)
			{
				ProjectData.SetProjectError(ex);
				result = null;
				flag = false;
				ProjectData.ClearProjectError();
			}
			return flag;
		}

		/// <summary>
		/// Decimals are chosen by the unit's Name: none for Millimeter (f0 rounds, so 1234.56
		/// becomes 1235), up to one for Zentimeter and Zoll, and up to two for Meter. The # digits
		/// drop trailing zeros, so 12.0 cm prints as 12, and other units print the default text.
		/// </summary>
		public override string ToString(MeasurementUnit<Linear> unit, bool showUnitSymbol)
		{
			string text = unit.Name;
			if (Operators.CompareString(text, "Millimeter", false) == 0)
			{
				if (showUnitSymbol)
				{
					return string.Format("{0:f0} {1}", this[unit], unit.Symbol);
				}
				return string.Format("{0:f0}", this[unit]);
			}
			if (Operators.CompareString(text, "Zentimeter", false) == 0)
			{
				if (showUnitSymbol)
				{
					return string.Format("{0:0.#} {1}", this[unit], unit.Symbol);
				}
				return string.Format("{0:0.#}", this[unit]);
			}
			if (Operators.CompareString(text, "Meter", false) == 0)
			{
				if (showUnitSymbol)
				{
					return string.Format("{0:0.##} {1}", this[unit], unit.Symbol);
				}
				return string.Format("{0:0.##}", this[unit]);
			}
			if (Operators.CompareString(text, "Zoll", false) == 0)
			{
				if (showUnitSymbol)
				{
					return string.Format("{0:0.#} {1}", this[unit], unit.Symbol);
				}
				return string.Format("{0:0.#}", this[unit]);
			}
			if (showUnitSymbol)
			{
				return string.Format("{0} {1}", this[unit], unit.Symbol);
			}
			return string.Format("{0}", this[unit]);
		}
	}

	/// <summary>
	/// Force per length based on N/mm. kN/m equals N/mm, so both have factor 1; N/cm is 10 and
	/// MN/cm is 1E-05.
	/// </summary>
	[Serializable]
	public class Lineload : MeasurementBase<Lineload, MeasurementUnit<Lineload>>
	{
		public static readonly MeasurementUnit<Lineload> N_mm = new MeasurementUnit<Lineload>("N/mm", "Newton pro Millimeter", 1d);

		public static readonly MeasurementUnit<Lineload> N_cm = new MeasurementUnit<Lineload>("N/cm", "Newton pro Zentimeter", 1.0E+01d);

		public static readonly MeasurementUnit<Lineload> kN_mm = new MeasurementUnit<Lineload>("kN/mm", "Kilonewton pro Millimeter", 0.001);

		public static readonly MeasurementUnit<Lineload> kN_cm = new MeasurementUnit<Lineload>("kN/cm", "Kilonewton pro Zentimeter", 0.01d);

		public static readonly MeasurementUnit<Lineload> kN_m = new MeasurementUnit<Lineload>("kN/m", "Kilonewton pro Meter", 1d);

		public static readonly MeasurementUnit<Lineload> MN_cm = new MeasurementUnit<Lineload>("MN/cm", "Meganewton pro Zentimeter", 1E-05d);

		public static readonly MeasurementUnit<Lineload> MN_m = new MeasurementUnit<Lineload>("MN/m", "Meganewton pro Meter", 0.001d);
		
		/// <summary>
		/// Decimals are picked per unit Name, from none for the newton units to five for MN/cm, so
		/// 2.345 kN/m prints as 2.3. The two branches differ only in appending the symbol, and
		/// unlisted names use the default text.
		/// </summary>
		public override string ToString(MeasurementUnit<Lineload> unit, bool showUnitSymbol)
		{
			if (showUnitSymbol)
			{
				string text = unit.Name;
				switch (text)
				{
				case "Newton pro Millimeter":
					return string.Format("{0:f0} {1}", this[unit], unit.Symbol);
				case "Newton pro Zentimeter":
					return string.Format("{0:f0} {1}", this[unit], unit.Symbol);
				case "Kilonewton pro Millimeter":
					return string.Format("{0:0.###} {1}", this[unit], unit.Symbol);
				case "Kilonewton pro Zentimeter":
					return string.Format("{0:0.##} {1}", this[unit], unit.Symbol);
				case "Kilonewton pro Meter":
					return string.Format("{0:0.#} {1}", this[unit], unit.Symbol);
				case "Meganewton pro Zentimeter":
					return string.Format("{0:0.#####} {1}", this[unit], unit.Symbol);
				case "Meganewton pro Meter":
					return string.Format("{0:0.###} {1}", this[unit], unit.Symbol);
				default:
					return string.Format("{0} {1}", this[unit], unit.Symbol);
				}
			}
			else
			{
				string text2 = unit.Name;
				switch (text2)
				{
				case "Newton pro Millimeter":
					return string.Format("{0:f0}", this[unit]);
				case "Newton pro Zentimeter":
					return string.Format("{0:f0}", this[unit]);
				case "Kilonewton pro Millimeter":
					return string.Format("{0:0.###}", this[unit]);
				case "Kilonewton pro Zentimeter":
					return string.Format("{0:0.##}", this[unit]);
				case "Kilonewton pro Meter":
					return string.Format("{0:0.#}", this[unit]);
				case "Meganewton pro Zentimeter":
					return string.Format("{0:0.#####}", this[unit]);
				case "Meganewton pro Meter":
					return string.Format("{0:0.###}", this[unit]);
				default:
					return string.Format("{0}", this[unit]);
				}
			}
		}
	}

}
