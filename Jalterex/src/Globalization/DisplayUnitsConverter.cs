using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;


namespace Jalterex.Globalization
{

    /// <summary>
    /// Converts display units based on user preferences.
    /// </summary>
    public class DisplayUnitsConverter
    {

        #region Construction/Destruction

        /// <summary>
        /// Conversions always start from metric, so the generic DisplayUnitsFrom and
        /// FromDisplayUnits methods treat metric as the stored side.
        /// </summary>
        public DisplayUnitsConverter( MeasurementSystem measurementSystem )
        {
            this.measurementSystem = measurementSystem;
            unitsConverter = new UnitsConverter( MeasurementSystem.Metric, measurementSystem );
        }

        #endregion


        #region DisplayUnits <-> Km

        /// <summary>
        /// Converts from kilometers to display units.
        /// </summary>
        public double DisplayUnitsFromKm( object km )
        {
            // Null and DBNull both give 0, so an empty database column shows as zero instead of
            // failing. The invariant culture lets a string such as "12.5" read the same under any
            // user locale.
            if( ( km != null ) && ( km != DBNull.Value ) )
                return DisplayUnitsFromKm( Convert.ToDouble( km, CultureInfo.InvariantCulture ) );
            else
                return 0;
        }

        /// <summary>
        /// Converts from kilometers to display units.
        /// </summary>
        public double DisplayUnitsFromKm( double km )
        {
            // ImperialUS keeps kilometres here, which matches DistanceUnits showing the kilometre
            // unit for that system.
            if( measurementSystem == MeasurementSystem.Imperial )
                return UnitsConverter.MiFromKm( km );
            else if( measurementSystem == MeasurementSystem.ImperialUS )
                // No conversion neccesery.
                { }
            return km;
        }

        /// <summary>
        /// Converts from display units to kilometers.
        /// </summary>
        public double KmFromDisplayUnits( double du )
        {
            // ImperialUS keeps kilometres, as DisplayUnitsFromKm does.
            if( measurementSystem == MeasurementSystem.Imperial )
                return UnitsConverter.KmFromMi( du );
            return du;
        }

        /// <summary>
        /// Replaces occurance of {0} with current distance unit.
        /// Format is assumed to contain {1} when distance unit is already provided.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string FormatDistanceUnits( string format )
        {
            // A format is filled only when it has {0} and no {1}. A format with {1} is returned
            // untouched so the caller can fill it with its own values. For example, "Odometer
            // ({0})" becomes "Odometer (" plus the distance unit resource plus ")".
            if( !format.Contains( "{0}" ) || format.Contains( "{1}" ) )
                return format;

            return string.Format( format, DistanceUnits );
        }

        /// <summary>
        /// Current display units (string representation).
        /// </summary>
        public string DistanceUnits
        {
            get
            {
                if( measurementSystem == MeasurementSystem.Imperial )
                    return Properties.Resources.mi;
                else if( measurementSystem == MeasurementSystem.ImperialUS )
                    return Properties.Resources.Km;
                return Properties.Resources.Km;
            }
        }

        #endregion


        #region DisplayUnits <-> kmph

        /// <summary>
        /// Replaces occurance of {0} with current speed unit.
        /// Format is assumed to contain {1} when speed unit is already provided.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string FormatSpeedUnits( string format )
        {
            if( !format.Contains( "{0}" ) || format.Contains( "{1}" ) )
                return format;

            return string.Format( format, SpeedUnits );
        }

        /// <summary>
        /// Current display units (string representation).
        /// </summary>
        public string SpeedUnits
        {
            get
            {
                if( measurementSystem == MeasurementSystem.Imperial )
                    return Properties.Resources.miph;
                else if( measurementSystem == MeasurementSystem.ImperialUS )
                    return Properties.Resources.kmph;
                return Properties.Resources.kmph;
            }
        }

        #endregion


        #region DisplayUnits <-> L

        /// <summary>
        /// Replaces occurance of {0} with current liquid unit.
        /// Format is assumed to contain {1} when liquid unit is already provided.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string FormatVolumeUnits( string format )
        {
            if( !format.Contains( "{0}" ) || format.Contains( "{1}" ) )
                return format;

            return string.Format( format, VolumeUnits );
        }

        /// <summary>
        /// Current display volume units (string representation).
        /// </summary>
        public string VolumeUnits
        {
            get
            {
                if( ( measurementSystem == MeasurementSystem.Imperial ) ||
                    ( measurementSystem == MeasurementSystem.ImperialUS ) )
                    return Properties.Resources.GallonAbbreviation;
                return Properties.Resources.LiterAbbreviation;
            }
        }

        /// <summary>
        /// Converts from liters to display units.
        /// </summary>
        public double DisplayUnitsFromL( object l )
        {
            if( ( l != null ) && ( l != DBNull.Value ) )
                return DisplayUnitsFromL( Convert.ToDouble( l, CultureInfo.InvariantCulture ) );
            else
                return 0;
        }

        /// <summary>
        /// Converts from liters to display units.
        /// </summary>
        public double DisplayUnitsFromL( double l )
        {
            // Imperial and ImperialUS use different gallon conversions, so the same litres give
            // different numbers in the two systems.
            if( measurementSystem == MeasurementSystem.Imperial )
                return UnitsConverter.GalFromL( l );
            else if( measurementSystem == MeasurementSystem.ImperialUS )
                return UnitsConverter.GalFromL_US( l );
            return l;
        }

        /// <summary>
        /// Converts from display units to liters.
        /// </summary>
        public double LFromDisplayUnits( double du )
        {
            if( measurementSystem == MeasurementSystem.Imperial )
                return UnitsConverter.LFromGal( du );
            else if( measurementSystem == MeasurementSystem.ImperialUS )
                return UnitsConverter.LFromGal_US( du );
            return du;
        }

        #endregion


		#region DisplayUnits <-> mpg

		/// <summary>
		/// Converts from liters per 100 km to display units.
		/// </summary>
		public double DisplayUnitsFromLp100Km( object lp100Km )
		{
			if( ( lp100Km != null ) && ( lp100Km != DBNull.Value ) )
				return DisplayUnitsFromLp100Km( Convert.ToDouble( lp100Km, CultureInfo.InvariantCulture ) );
			else
				return 0;
		}

		/// <summary>
		/// Converts from liters per 100 km to display units.
		/// </summary>
		public double DisplayUnitsFromLp100Km( double lp100Km )
		{
			// For Metric the value is returned as is and stays in litres per 100 km.
			if( measurementSystem == MeasurementSystem.Imperial )
				return UnitsConverter.MpgFromLp100Km( lp100Km );
			else if( measurementSystem == MeasurementSystem.ImperialUS )
				return UnitsConverter.MpgFromLp100Km_US( lp100Km );
			return lp100Km;
		}

		/// <summary>
		/// Converts from display units to liters per 100 km.
		/// </summary>
		public double Lp100KmFromDisplayUnits( double du )
		{
			if( measurementSystem == MeasurementSystem.Imperial )
				return UnitsConverter.Lp100KmFromMpg( du );
			else if( measurementSystem == MeasurementSystem.ImperialUS )
				return UnitsConverter.Lp100KmFromMpg_US( du );
			return du;
		}

		/// <summary>
		/// Replaces occurance of {0} with current fuel efficiency unit.
		/// Format is assumed to contain {1} when fuel efficiency unit is already provided.
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public string FormatFuelEfficiencyUnits( string format )
		{
			if( !format.Contains( "{0}" ) || format.Contains( "{1}" ) )
				return format;

			return string.Format( format, FuelEfficiencyUnits );
		}

		/// <summary>
		/// Current display fuel efficiency units (string representation).
		/// </summary>
		public string FuelEfficiencyUnits
		{
			get
			{
				if( measurementSystem == MeasurementSystem.Imperial )
					return Properties.Resources.MilesPerGallonAbbreviation;
				else if( measurementSystem == MeasurementSystem.ImperialUS )
					return Properties.Resources.KilometersPerGallonAbbreviation;
				return Properties.Resources.LitersPer100KmAbbreviation;
			}
		}

		#endregion


		#region Generic Conversion

		/// <summary>
		/// Unit converter.
		/// </summary>
		public UnitsConverter UnitsConverter
		{
			get { return unitsConverter; }
		}

        /// <summary>
        /// Converts from source to destination display units.
        /// </summary>
        public double DisplayUnitsFrom( Units sourceUnits, double source )
        {
            double d;
            // When the converter has no rule for the units, the value is returned unchanged
            // instead of failing.
            if( unitsConverter.TryConvert( sourceUnits, source, out d ) )
                return d;
            return source;
        }
        
        /// <summary>
        /// Converts from source to destination display units.
        /// </summary>
        public double DisplayUnitsFrom( string sourceUnitsString, double source )
        {
            Units sourceUnits;
            double du = source;

            // "-" marks a unitless value. Metric skips parsing because stored values are already
            // metric. Unparseable text and Units.None also leave the value unchanged.
            if( !sourceUnitsString.Equals( "-", StringComparison.OrdinalIgnoreCase ) && ( measurementSystem != MeasurementSystem.Metric ) )
                if( UnitsConverter.TryParseUnits( sourceUnitsString, out sourceUnits ) && ( sourceUnits != Units.None ) )
                    du = DisplayUnitsFrom( sourceUnits, source );
            return du;
        }

        /// <summary>
        /// Converts from display units to destination units.
        /// </summary>
        public double FromDisplayUnits( double source, Units destinationUnits )
        {
            double d;
            if( unitsConverter.TryConvert( source, destinationUnits, out d ) )
                return d;
            return source;
        }

        /// <summary>
        /// Converts from display units to destination units.
        /// </summary>
        public double FromDisplayUnits( double source, string destinationUnitsString )
        {
            Units destinationUnits;
			double du = source;

			// The rules match DisplayUnitsFrom(string): "-", Metric, unparseable text and
			// Units.None all return the input unchanged.
			if( !destinationUnitsString.Equals( "-", StringComparison.OrdinalIgnoreCase ) && ( measurementSystem != MeasurementSystem.Metric ) )
				if( UnitsConverter.TryParseUnits( destinationUnitsString, out destinationUnits ) && ( destinationUnits != Units.None ) )
					du = FromDisplayUnits( source, destinationUnits );
            return du;
        }

		#endregion


		#region Localized Units

		public string LocalizedUnitsStringFromUnits( Units units )
		{
			// The dictionary indexer throws KeyNotFoundException for any unit missing from
			// localizedUnitNameKeys, Units.None included.
			return Properties.Resources.ResourceManager.GetString( localizedUnitNameKeys[ units ] );
		}

		public string DisplayLocalizedUnitsStringFromMetricUnitsString( string metricUnitsString )
		{
			string unitsString = metricUnitsString;
			Units mu;           
			// The input text is returned as is when it is "-", cannot be parsed, or has no
			// destination unit, so callers always get something to display.
			if( !metricUnitsString.Equals( "-", StringComparison.OrdinalIgnoreCase ) && UnitsConverter.TryParseUnits( metricUnitsString, out mu ) )
			{
				Units du = unitsConverter.FindDestinationUnits( mu );
				if( du != Units.None )
					unitsString = LocalizedUnitsStringFromUnits( du );
			}

			return unitsString;
		}

		#endregion


        #region Private - Localized Key Names

        private static Dictionary<Units, string> localizedUnitNameKeys;

        /// <summary>
        /// Each value is a resource name passed to ResourceManager.GetString, so it must match a
        /// resource entry exactly. A name with no entry yields null rather than an exception.
        /// </summary>
        static DisplayUnitsConverter()
        {
            localizedUnitNameKeys = new Dictionary<Units, string>();
            localizedUnitNameKeys[ Units.Gal ] = "GallonAbbreviation";
            localizedUnitNameKeys[ Units.Km ] = "Km";
            localizedUnitNameKeys[ Units.Kmph ] = "kmph";
            localizedUnitNameKeys[ Units.L ] = "LiterAbbreviation";
            localizedUnitNameKeys[ Units.Lp100km ] = "LitersPer100KmAbbreviation";
            localizedUnitNameKeys[ Units.Mi ] = "mi";
            localizedUnitNameKeys[ Units.Mpg ] = "MilesPerGallonAbbreviation";
            localizedUnitNameKeys[ Units.Mph ] = "miph";
            localizedUnitNameKeys[ Units.GalUS ] = "GallonAbbreviation";
            localizedUnitNameKeys[ Units.LUS ] = "LiterAbbreviation";
            localizedUnitNameKeys[ Units.Lp100kmUS ] = "LitersPer100KmAbbreviation";
            localizedUnitNameKeys[ Units.MpgUS ] = "MilesPerGallonAbbreviation";
        }

        #endregion


        #region Private data

        MeasurementSystem measurementSystem;
        UnitsConverter unitsConverter;

        #endregion


    }   

} // Jalterex.Globalization
