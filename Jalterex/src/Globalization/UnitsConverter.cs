using System;
using System.Collections.Generic;
using System.Text;


namespace Jalterex.Globalization
{
	/// <summary>
	/// Instance for units conversion.
	/// </summary>
	public class UnitsConverter
	{
		#region Constants
		/// <summary>
		/// Exact by definition. For example, 100 km / 1.609344 gives 62.137 mi.
		/// </summary>
		public const double KILOMETERS_PER_MILE = 1.609344;
		/// <summary>
		/// Imperial gallon. The US gallon is the next constant.
		/// </summary>
		public const double LITERS_PER_GALLON = 4.54609;
		public const double LITERS_PER_GALLON_US = 3.78541178;
		/// <summary>
		/// Equal to 100 * 4.54609 / 1.609344, about 282.481. The same constant works in both
		/// directions, so 5 L/100km gives 56.5 mpg and 56.5 mpg gives 5 L/100km.
		/// </summary>
		public const double MPG_PER_LP100KM = 282.48093627967;
		/// <summary>
		/// Equal to 100 * 3.78541178 / 1.609344, about 235.215.
		/// </summary>
		public const double MPG_PER_LP100KM_US = 235.2145830847849;
		#endregion

		#region Fields
		/// <summary>
		/// The key is the unit being converted from. Each entry gives the target unit and the
		/// function to apply.
		/// </summary>
		private static Dictionary<Units, UnitsConvertionDescription> metricImperialUnitsConvertions; 

		// left argument - system
		private MeasurementSystem sourceSystem;

		// right arguemnt - system
		private MeasurementSystem destinationSystem;
		#endregion

		#region Instantiate
		/// <summary>
		/// Static constructor
		/// </summary>
		static UnitsConverter()
		{
			metricImperialUnitsConvertions = new Dictionary<Units, UnitsConvertionDescription>();
			metricImperialUnitsConvertions[Units.Km] = new UnitsConvertionDescription(Units.Km, Units.Mi, MiFromKm);
			metricImperialUnitsConvertions[Units.Mi] = new UnitsConvertionDescription(Units.Mi, Units.Km, KmFromMi);
			// Speed uses the distance functions because the time unit (per hour) is the same on
			// both sides.
			metricImperialUnitsConvertions[Units.Kmph] = new UnitsConvertionDescription(Units.Kmph, Units.Mph, MiFromKm);
			metricImperialUnitsConvertions[Units.Mph] = new UnitsConvertionDescription(Units.Mph, Units.Kmph, KmFromMi);
			metricImperialUnitsConvertions[Units.L] = new UnitsConvertionDescription(Units.L, Units.Gal, GalFromL);
			metricImperialUnitsConvertions[Units.Gal] = new UnitsConvertionDescription(Units.Gal, Units.L, LFromGal);
			metricImperialUnitsConvertions[Units.Lp100km] = new UnitsConvertionDescription(Units.Lp100km, Units.Mpg, MpgFromLp100Km);
			metricImperialUnitsConvertions[Units.Mpg] = new UnitsConvertionDescription(Units.Mpg, Units.Lp100km, Lp100KmFromMpg);
			metricImperialUnitsConvertions[Units.LUS] = new UnitsConvertionDescription(Units.LUS, Units.GalUS, GalFromL_US);
			metricImperialUnitsConvertions[Units.GalUS] = new UnitsConvertionDescription(Units.GalUS, Units.L, LFromGal_US);
			metricImperialUnitsConvertions[Units.Lp100kmUS] = new UnitsConvertionDescription(Units.Lp100kmUS, Units.MpgUS, MpgFromLp100Km_US);
			metricImperialUnitsConvertions[Units.MpgUS] = new UnitsConvertionDescription(Units.MpgUS, Units.Lp100kmUS, Lp100KmFromMpg_US);
		}

		/// <summary>
		/// Instance instantiate
		/// </summary>
		/// <param name="sourceSystem">Source units measurement system.</param>
		/// <param name="destinationSystem">Destination units measurement system.</param>
		public UnitsConverter(MeasurementSystem sourceSystem, MeasurementSystem destinationSystem)
		{
			this.sourceSystem = sourceSystem;
			this.destinationSystem = destinationSystem;
		}
		#endregion

		#region Static units conversion

		/// <summary>
		/// Return miles from km.
		/// </summary>
		/// <param name="km">Kilometers (number).</param>
		/// <returns>Miles.</returns>
		public static double MiFromKm(double km)
		{
			return km / KILOMETERS_PER_MILE;
		}

		/// <summary>
        /// Return km from miles.
        /// </summary>
        /// <param name="mi">Miles (number).</param>
        /// <returns>Kilometers.</returns>
        public static double KmFromMi(double mi)
		{
			return mi * KILOMETERS_PER_MILE;
		}

		/// <summary>
		/// Return gals from liters.
		/// </summary>
		/// <param name="l">Liters (number).</param>
		/// <returns>Gallons.</returns>
		public static double GalFromL(double l)
		{
			return l / LITERS_PER_GALLON;
		}

		/// <summary>
		/// Return gals from liters.
		/// </summary>
		/// <param name="l">Liters (number).</param>
		/// <returns>Gallons.</returns>
		public static double GalFromL_US(double l)
		{
			return l / LITERS_PER_GALLON_US;
		}

		/// <summary>
		/// Return liters from gals.
		/// </summary>
		/// <param name="gal">Gallons (number).</param>
		/// <returns>Liters.</returns>
		public static double LFromGal(double gal)
		{
			return gal * LITERS_PER_GALLON;
		}

		/// <summary>
		/// Return liters from gals.
		/// </summary>
		/// <param name="gal">Gallons (number).</param>
		/// <returns>Liters.</returns>
		public static double LFromGal_US(double gal)
		{
			return gal * LITERS_PER_GALLON_US;
		}

		/// <summary>
		/// Return miles per gallon from liters per 100 km.
		/// </summary>
		/// <param name="lp100Km">Liters per 100 km (number).</param>
		/// <returns>Miles per gallon.</returns>
		public static double MpgFromLp100Km(double lp100Km)
		{
			// Zero gives 0 instead of infinity, so a zero input means "no value" in both
			// directions.
			if (lp100Km != 0)
			{
				return MPG_PER_LP100KM / lp100Km;
			}
			return 0;
		}

		/// <summary>
		/// Return miles per gallon from liters per 100 km.
		/// </summary>
		/// <param name="lp100Km">Liters per 100 km (number).</param>
		/// <returns>Miles per gallon.</returns>
		public static double MpgFromLp100Km_US(double lp100Km)
		{
			if (lp100Km != 0)
			{
				return MPG_PER_LP100KM_US / lp100Km;
			}
			return 0;
		}

		/// <summary>
		/// Return liters per 100 km from miles per gallon.
		/// </summary>
		/// <param name="mpg">Miles per gallon (number).</param>
		/// <returns>Liters per 100 km.</returns>
		public static double Lp100KmFromMpg(double mpg)
		{
			if (mpg != 0)
			{
				return MPG_PER_LP100KM / mpg;
			}
			return 0;
		}

		/// <summary>
		/// Return liters per 100 km from miles per gallon.
		/// </summary>
		/// <param name="mpg">miles per gallon (number).</param>
		/// <returns>Liters per 100 km.</returns>
		public static double Lp100KmFromMpg_US(double mpg)
		{
			if (mpg != 0)
			{
				return MPG_PER_LP100KM_US / mpg;
			}
			return 0;
		}
		#endregion


		#region Other utils
		/// <summary>
		/// Parses string to units.
		/// </summary>
		/// <param name="unitsString">String.</param>
		/// <param name="units">Units.</param>
		/// <returns>True means success.</returns>
		public static bool TryParseUnits(string unitsString, out Units units)
		{
			units = Units.None;
			Object value;

			if (EnumHelper.TryParseEnumValueOf(unitsString, typeof(Units), out value))
			{
				units = (Units)value;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Converts units to another measure system.
		/// </summary>
		/// <param name="sourceUnits">Source units.</param>
		/// <param name="source">Source measurement.</param>
		/// <param name="destination">Destination measurement.</param>
		/// <returns>True means success.</returns>
		public bool TryConvert(Units sourceUnits, double source, out double destination)
		{
			destination = 0;
			// Only the metric/imperial pair has conversions. Any other pair of systems returns
			// false with destination 0.
			if (convertions != null && convertions.ContainsKey(sourceUnits))
			{
				destination = convertions[sourceUnits].Convert(source);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Converts units to another measure system.
		/// </summary>
		/// <param name="destinationUnits">Source units.</param>
		/// <param name="source">Source measurement.</param>
		/// <param name="destination">Destination measurement.</param>
		/// <returns>True means success.</returns>
		public bool TryConvert(double source, Units destinationUnits, out double destination)
		{
			destination = 0;
			// The source unit is found from the destination unit, then converted through the
			// key-based overload.
			Units sourceUnits = FindSourceUnits(destinationUnits);
			if (sourceUnits != Units.None && convertions != null)
			{
				if (TryConvert(sourceUnits, source, out destination))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets convertions dictionary base on measurement systems.
		/// </summary>
		private Dictionary<Units, UnitsConvertionDescription> convertions
		{
			get
			{
				// The pair is accepted in either order, and the same table serves both directions.
				if ((sourceSystem == MeasurementSystem.Metric && destinationSystem == MeasurementSystem.Imperial) ||
					(destinationSystem == MeasurementSystem.Metric && sourceSystem == MeasurementSystem.Imperial))
				{
					return metricImperialUnitsConvertions;
				}
				return null;
			}
		}

		/// <summary>
		/// Find destination units by source units.
		/// </summary>
		/// <param name="sourceUnits">Source units.</param>
		/// <returns>Destination units.</returns>
		public Units FindDestinationUnits(Units sourceUnits)
		{
			// Returns Units.None when the systems have no table or the unit is unknown.
			if (convertions != null && convertions.ContainsKey(sourceUnits))
			{
				return convertions[sourceUnits].DestinationUnits;
			}

			return Units.None;
		}

		/// <summary>
		/// Find source units by destination units.
		/// </summary>
		/// <param name="destinationUnits">Destination units.</param>
		/// <returns>Source units.</returns>
		public Units FindSourceUnits(Units destinationUnits)
		{
			if (convertions != null)
			{
				// Several entries share a destination unit, so the first one met in dictionary
				// enumeration order decides the result.
				foreach (UnitsConvertionDescription description in convertions.Values)
				{
					if (description.DestinationUnits == destinationUnits)
					{
						return description.SourceUnits;
					}
				}
			}
			return Units.None;
		}
		#endregion
	}


	/// <summary>
	/// Units convertion description.
	/// </summary>
	public class UnitsConvertionDescription
	{
		#region Fields
		private Units sourceUnits;
		private Units destinationUnits;
		private UnitsConverterDelegate converter;
		#endregion

		#region Instantiate
		/// <summary>
		/// Instance instantiate
		/// </summary>
		/// <param name="sourceUnits">Source units.</param>
		/// <param name="destinationUnits">Destination units.</param>
		/// <param name="converter">Unit conversion function.</param>
		public UnitsConvertionDescription(Units sourceUnits, Units destinationUnits, UnitsConverterDelegate converter)
		{
			this.sourceUnits = sourceUnits;
			this.destinationUnits = destinationUnits;
			this.converter = converter;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Source units getter.
		/// </summary>
		public Units SourceUnits
		{
			get { return sourceUnits; }
		}

		/// <summary>
		/// Destination units getter.
		/// </summary>
		public Units DestinationUnits
		{
			get { return destinationUnits; }
		}

		/// <summary>
		/// Unit conversion function getter.
		/// </summary>
		public UnitsConverterDelegate Converter
		{
			get { return converter; }
		}
		#endregion


		#region Conversions
		/// <summary>
		/// Converts.
		/// </summary>
		/// <param name="source">A value to be converted.</param>
		/// <returns>Converted value.</returns>
		public double Convert(double source)
		{
			// No check is made here, so a null converter passed to the constructor throws on the
			// first call.
			return this.converter(source);
		}
		#endregion
	}


	/// <summary>
	/// Unit conversion function
	/// </summary>
	/// <param name="source">A value to be converted.</param>
	/// <returns>Converted value.</returns>
	public delegate double UnitsConverterDelegate(double source);
}
