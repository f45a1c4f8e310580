/*
 * Xunit tests for the measurement types and for MeasurementConverter. They check that a value set
 * in one unit reads back correctly in another, and that Parse reads a number and a unit symbol.
 * Text that does not fit must throw ApplicationException with a fixed message, while TryParse
 * returns false and resets its result. Per-unit ToString output is checked as exact strings.
 */
using System;
using System.Globalization;
using Xunit;

namespace SellaVia.Measurement.Tests
{
	public class MeasurementTests
	{
		public MeasurementTests()
		{
			// Parsing and double formatting follow the current culture, so both are set to
			// invariant to make "." the decimal separator that the expected strings and inputs
			// rely on.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		[Fact]
		public void ValueSetInOneUnitIsReadInAnother()
		{
			Distributedload load = new Distributedload();
			load[Distributedload.kN_m2] = 1.5;
			// 1.5 kN/m² is 1500 N over 1,000,000 mm², which is 0.0015 N/mm².
			Assert.Equal(0.0015, load[Distributedload.N_mm2], 12);
		}

		[Theory]
		[InlineData("-3kN/m", -3.0)]
		[InlineData(" 2.5 N/cm ", 0.25)]
		public void ParseReadsNumberAndSymbol(string text, double newtonPerMillimetre)
		{
			// Blanks are optional around the symbol, so "-3kN/m" gives -3 N/mm. Outer blanks are
			// skipped, so " 2.5 N/cm " gives 0.25 N/mm.
			Assert.Equal(newtonPerMillimetre, Lineload.Parse(text)[Lineload.N_mm], 12);
		}

		[Fact]
		public void PointMomentMeganewtonCentimetreIsTenMillionNewtonMillimetres()
		{
			// 1 MNcm is 1,000,000 N times 10 mm, which is 1e7 Nmm. 1 kNm is 100,000 Ncm, which is
			// 0.1 MNcm.
			Assert.Equal(1.0E+07, PointMoment.Parse("1 MNcm")[PointMoment.Nmm], 6);
			Assert.Equal(0.1, PointMoment.Parse("1 kNm")[PointMoment.MNcm], 12);
		}

		[Fact]
		public void ParseReadsSymbolWithBlank()
		{
			// The lazy symbol group stops only before trailing blanks, so the inner blank stays
			// and the symbol "lbf ft" is found.
			Assert.Equal(12.0, PointMoment.Parse("12 lbf ft")[PointMoment.lbfft], 9);
		}

		[Theory]
		[InlineData("3 furlong")]
		[InlineData("kN/m")]
		[InlineData("3")]
		[InlineData("1.2.3 kN/m")]
		public void ParseRejectsTextThatDoesNotFit(string text)
		{
			// "kN/m" and "3" fail the pattern, and "3 furlong" has no matching symbol. "1.2.3"
			// matches but fails number conversion, and that error is wrapped with the same
			// message.
			ApplicationException ex = Assert.Throws<ApplicationException>(() => Lineload.Parse(text));
			Assert.Equal(string.Format("Conversion of the strings <{0}> is not possible.", text), ex.Message);
			Lineload result = new Lineload();
			Assert.False(Lineload.TryParse(text, ref result));
			Assert.Null(result);
		}

		[Theory]
		[InlineData("5' 6''", 167.64)]
		[InlineData("5'6''", 167.64)]
		[InlineData("5 1/2''", 13.97)]
		[InlineData("1' 10''", 55.88)]
		[InlineData("1' 1 1/2''", 34.29)]
		[InlineData("2.5 m", 250.0)]
		public void LinearParseReadsFeetAndInches(string text, double centimetres)
		{
			// Each expected value is inches times 2.54. For example, 5' 6'' is 66 inches, which is
			// 167.64 cm.
			Assert.Equal(centimetres, Linear.Parse(text)[Linear.cm], 9);
		}

		[Fact]
		public void LinearParseRejectsUnreadRest()
		{
			ApplicationException ex = Assert.Throws<ApplicationException>(() => Linear.Parse("5' x"));
			Assert.Equal("Conversion of the strings <5' x> is not possible.", ex.Message);
			Linear result = new Linear();
			Assert.False(Linear.TryParse("5' x", ref result));
			Assert.Null(result);
		}

		[Fact]
		public void BaseToStringPrintsFullDouble()
		{
			Degree angle = new Degree();
			angle[Degree.DEG] = 1.0 / 3.0;
			Assert.Equal("0.3333333333333333 °", angle.ToString(Degree.DEG, true));
			Assert.Equal("0.3333333333333333", angle.ToString(Degree.DEG, false));
		}

		[Fact]
		public void LinearToStringRoundsPerUnit()
		{
			Linear length = Linear.Parse("1.23456 m");
			Assert.Equal("1235 mm", length.ToString(Linear.mm, true));
			Assert.Equal("123.5", length.ToString(Linear.cm, false));
			Assert.Equal("1.23 m", length.ToString(Linear.m, true));
			Assert.Equal("48.6 inch", length.ToString(Linear.Inch, true));
			Assert.Equal("1234560 µm", length.ToString(Linear.µm, true));
		}

		[Fact]
		public void LineloadToStringRoundsPerUnit()
		{
			Lineload load = Lineload.Parse("1234.56 N/mm");
			Assert.Equal("1235 N/mm", load.ToString(Lineload.N_mm, true));
			Assert.Equal("1.235", load.ToString(Lineload.kN_mm, false));
			Assert.Equal("12.35 kN/cm", load.ToString(Lineload.kN_cm, true));
			Assert.Equal("1234.6", load.ToString(Lineload.kN_m, false));
			Assert.Equal("0.01235 MN/cm", load.ToString(Lineload.MN_cm, true));
		}

		[Fact]
		public void PointMomentToStringRoundsOnlyKilonewtonMetre()
		{
			PointMoment moment = PointMoment.Parse("1234.5678 Nm");
			Assert.Equal("1.23 kNm", moment.ToString(PointMoment.kNm, true));
			Assert.Equal("1.23", moment.ToString(PointMoment.kNm, false));
			Assert.Equal("1234.5678 Nm", moment.ToString(PointMoment.Nm, true));
		}

		[Theory]
		[InlineData("12.5", 12.5)]
		[InlineData("2 m", 200.0)]
		[InlineData("5m", 500.0)]
		public void ConverterReturnsValueInRequestedUnit(string text, double centimetres)
		{
			// A bare number with no symbol is read in the requested unit.
			Assert.Equal(centimetres, MeasurementConverter.Parse(text, Linear.cm), 9);
		}

		[Fact]
		public void ConverterReadsOtherTypes()
		{
			Assert.Equal(Math.PI / 2, MeasurementConverter.Parse("90 °", Degree.RAD), 12);
		}

		[Fact]
		public void ConverterTryParseFailsOnUnreadableText()
		{
			double result = 7.0;
			Assert.False(MeasurementConverter.TryParse("abc", Linear.cm, ref result));
			// On failure the result is overwritten with 0.0, not left at 7.0.
			Assert.Equal(0.0, result);
		}
	}
}
