/*
 * Holds a position together with PlaceField records and renders them through a brace template. The
 * Find methods select fields by type: the first in collection order, the one with the smallest
 * Distance, or all of them. ToString(string) replaces each {...} placeholder. preFormat first
 * reduces "|" and "~" alternatives and parent conditions to one type spec, using findNearestPlace
 * and typeFromFormatingString. The fields of that type are then joined with ", ", optionally with
 * parent names and distances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
namespace Jalterex.Gps
{
    /// <summary>
    /// Place that contains of place field information.
    /// </summary>
    public class Place : IGpsLocation
    {
        double latitude;
        double longitude;
        int altitude;
        object tag;
        
        /// <summary>
        /// Separator between listed fields, and also the whole text of a {s} placeholder.
        /// </summary>
        const string toStringDelimiter = ", ";
        /// <summary>
        /// Name, then the distance with one decimal in parentheses; a distance of 2 gives "Name
        /// (2.0)". It is applied with the invariant culture.
        /// </summary>
        const string distanceStringFormat = "{0} ({1:0.0})";
        /// <summary>
        /// A type spec ending in ":d" asks for distances to be printed.
        /// </summary>
        const string distanceMark = "d";      

        /// <summary>
        /// Captures the text between a "{" and the next "}" as the format group, so the captured
        /// text can never contain "}". Each Place builds its own compiled instance.
        /// </summary>
        Regex formatRegex = new Regex( formatRegexString, RegexOptions.Compiled );
        const string formatRegexString = @"\{(?<format>[^\}]*)\}";
        
        /// <summary>
        /// Constructs place from <see cref="IGpsLocation"/>.
        /// </summary>
        /// <param name="location">IGpsLocation.</param>
        public Place( IGpsLocation location )
        {
            // Only latitude and longitude are copied. Altitude stays 0, the tag stays null and no
            // fields are taken over.
            latitude = location.Lat;
            longitude = location.Long;
        }

        /// <summary>
        /// Constructs place.
        /// </summary>
        public Place()
        {
            
        }

        /// <summary>
        /// Records about place near current location.
        /// </summary>
        public ICollection<PlaceField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }
        /// <summary>
        /// Starts empty. The setter accepts any collection, and every Find method and Merge work on
        /// whatever collection it holds.
        /// </summary>
        ICollection<PlaceField> fields = new Collection<PlaceField>();
        
        /// <summary>
        /// Place latitude.
        /// </summary>
        public double Lat
        {
            get { return latitude; }
            set { latitude = value; }
        }

        /// <summary>
        /// Place longitude.
        /// </summary>
        public double Long
        {
            get { return longitude; }
            set { longitude = value; }
        }

        /// <summary>
        /// Altitude of place.
        /// </summary>
        public int Alt
        {
            get { return altitude; }
            set { altitude = value; }
        }

        /// <summary>
        /// I know, it is bad practise to provide custom programmer data structure
        /// for user. Anyway place can be generalized with user data tag. To utilize
        /// user data tag you have to provide custom <see cref="PlaceFieldDatabaseExtensions">PlaceFieldDatabaseExtensions</see> 
        /// instead.
        /// It is advisable to implement <see cref="IDisposable"/> for user data.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Finds first place of specified <paramref name="type"/>.
        /// </summary>
        /// <param name="type"><see cref="PlaceFieldType">Place type</see>.</param>
        /// <returns>Place field. Can be null.</returns>
        public PlaceField FindFirst( PlaceFieldType type )
        {
            // Collection order decides; null when no field has this type.
            foreach( PlaceField placeField in fields )
            {
                if( placeField.Type == type )
                {
                    return placeField;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds nearest place of specified <paramref name="type"/>.
        /// </summary>
        /// <param name="type"><see cref="PlaceFieldType">Place type</see>.</param>
        /// <returns>Place field. Can be null.</returns>
        public PlaceField FindNearest( PlaceFieldType type )
        {
            PlaceField nearest = null;

            foreach( PlaceField placeField in fields )
            {
                if( placeField.Type == type )
                {
                    // Strict less-than keeps the earlier field when two share the smallest
                    // distance.
                    if( ( nearest == null ) || ( placeField.Distance < nearest.Distance ) )
                    {
                        nearest = placeField;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Finds nearest place based on its <paramref name="type1"/> or 
        /// <paramref name="type2"/>.
        /// </summary>
        /// <param name="type1"><see cref="PlaceFieldType">Place type</see>.</param>
        /// <param name="type2"><see cref="PlaceFieldType">Place type</see>.</param>
        /// <returns>Place field. Can be null.</returns>
        public PlaceField FindNearest( PlaceFieldType type1, PlaceFieldType type2 )
        {
            PlaceField nearest = null;
            PlaceField find1 = FindNearest( type1 );
            PlaceField find2 = FindNearest( type2 );

            if( ( find1 != null ) && ( find2 != null ) )
            {
                // On equal distances type1 wins. When only one type has a field that field is
                // returned, and when neither has one the result is null.
                if( find1.Distance <= find2.Distance )
                {
                    nearest = find1;
                }
                else
                {
                    nearest = find2;
                }
            }
            else if( find1 != null )
            {
                nearest = find1;
            }
            else if( find2 != null )
            {
                nearest = find2;
            }

            return nearest;
        }

        /// <summary>
        /// Finds all places of specified <paramref name="type"/>.
        /// </summary>
        /// <param name="type"><see cref="PlaceFieldType">Place field type</see>.</param>
        /// <returns>Place field collection.</returns>
        public Collection<PlaceField> FindAll( PlaceFieldType type )
        {
            // Always a new collection, empty when nothing matches, in collection order; the
            // PlaceField objects themselves are shared, not copied.
            Collection<PlaceField> g = new Collection<PlaceField>();
            foreach( PlaceField placeField in fields )
            {
                if( placeField.Type == type )
                {
                    g.Add( placeField );
                }
            }

            return g;
        }

        /// <summary>
        /// Merges <paramref name="other"/> place into this place.
        /// </summary>
        /// <param name="other">Place to merge from.</param>
        public void Merge( Place other )
        {
			if( other == null )
				throw new ArgumentNullException( "other" );

			// The same PlaceField objects are added, not copies, so both places then hold them,
			// and duplicates are not removed.
			foreach( PlaceField pf in other.Fields )
				Fields.Add( pf );
		}

        /// <summary>
        /// Converts place information into string representation using specified
        /// format specifications.
        /// </summary>
        /// <param name="format">Format specifications.</param>
        /// <returns>String representation of place information.</returns>
        public string ToString( string format )        
        {
            // Matches are found once in the original format, so text inserted by a replacement is
            // never read as a new placeholder.
            MatchCollection matches = formatRegex.Matches( format );
            foreach( Match match in matches )
            {
                StringBuilder sb = new StringBuilder();

                // {s} is a literal separator, letting a template put ", " between two
                // placeholders.
                if( match.Groups[ "format" ].Value == "s" )
                {
                    sb.Append( toStringDelimiter );
                }
                else
                {
                    // preFormat reduces alternatives to one spec such as "&4:d" or "4". When no
                    // alternative applies it returns empty text, and the placeholder is then
                    // replaced by nothing.
                    string fString = preFormat( match.Groups[ "format" ].Value );
                    if( !string.IsNullOrEmpty( fString ) )
                    {
                        // Empty pieces are dropped, so "4:d" gives "4" and "d". Only a second
                        // piece equal to "d" turns distances on.
                        string[] parts = fString.Split( new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries );
                        if( parts.Length > 0 )
                        {

                            fString = parts[ 0 ];
                            bool printDistance;
                            if( ( parts.Length > 1 ) && ( parts[ 1 ] == distanceMark ) )
                            {
                                printDistance = true;
                            }
                            else
                            {
                                printDistance = false;
                            }
                            
                            bool printWithParentName;
                            // A leading "&" prints each field's parent name before its own name.
                            // It also leaves out fields that have no parent.
                            if( fString.StartsWith( "&" ) )
                            {
                                printWithParentName = true;
                                fString = fString.TrimStart( new char[] { '&' } );
                            }
                            else
                            {
                                printWithParentName = false;
                            }

                            int pType = 0;
                            // When the text is not a whole number, TryParse sets pType to 0 and
                            // the fields of type 0 are listed.
                            int.TryParse( fString, NumberStyles.Integer, CultureInfo.InvariantCulture, out pType );
                            Collection<PlaceField> fields = this.FindAll( ( PlaceFieldType )pType );

                            foreach( PlaceField placeField in fields )
                            {
                                // A field skipped below for having no parent adds no delimiter either.
                                if( ( sb.Length > 0 ) && ( !printWithParentName || ( placeField.Parent != null ) ) )
                                {
                                    sb.Append( toStringDelimiter );
                                }

                                if( printWithParentName && ( placeField.Parent != null ) )
                                {
                                    sb.Append( placeField.Parent.Name );
                                    // A space follows the parent name. A parent "Main", a field
                                    // "12" at distance 2 and ":d" give "Main 12 (2.0)".
                                    if( sb.Length > 0 )
                                    {
                                        sb.Append( " " );
                                    }
                                }

                                if( !printWithParentName || ( printWithParentName && ( placeField.Parent != null ) ) )
                                {
                                    if( printDistance )
                                    {
                                        sb.Append( string.Format( CultureInfo.InvariantCulture, distanceStringFormat,
                                            placeField.Name, placeField.Distance ) );
                                    }
                                    else
                                    {
                                        sb.Append( placeField.Name );
                                    }
                                }
                            }
                        }
                    }
                }

                // Replace fills every copy of this placeholder at once, so a repeated placeholder
                // is filled on its first match and later matches find nothing left to replace.
                format = format.Replace( match.Value, sb.ToString() );
            }

            return format;
        }

        /// <summary>
        /// Converts place information into string representation.
        /// </summary>
        /// <returns>String representation of place information.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The numbers use the current culture, unlike the distance text in ToString(string),
            // and each field prints through its own ToString.
            sb.AppendFormat( "Lat={0}, Lon={1}, Alt={2}:", Lat, Long, Alt );
            foreach( PlaceField pf in fields )
                sb.AppendFormat( "[{0}]", pf );
            return sb.ToString();
        }


        /// <summary>
        /// Resolves one placeholder's spec to the entry that will be printed. "|" picks the first
        /// alternative that has fields, and "~" picks the alternative whose nearest field is
        /// closest. "a&amp;b" keeps a only if a field of type b with a non-empty name exists. For
        /// "4|5:d", distances are on and "4|5" splits into "4" and "5". With no type-4 field but
        /// some type-5 field, the result is "5:d".
        /// </summary>
        private string preFormat( string format )
        {
            string pFormat = string.Empty;
            string[] formats = new string[] { };
            bool printDistance = false;
            if( format.Contains( "|" ) )
            {
                if( format.EndsWith( ":" + distanceMark ) )
                {
                    printDistance = true;
                    // TrimEnd removes every trailing ':' and 'd', so "4:d" becomes "4". The mark
                    // is appended again at the end when an entry is chosen.
                    format = format.TrimEnd( new char[] { ':', 'd' } );
                }
                // "|" is tested before "~", so "4~5|6" splits into "4~5" and "6", and "4~5" is
                // resolved by the recursive call below.
                formats = format.Split( new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries );
            }
            else if( format.Contains( "~" ) )
            {
                if( format.EndsWith( ":" + distanceMark ) )
                {
                    printDistance = true;
                    format = format.TrimEnd( new char[] { ':', 'd' } );
                }
                // Only the entry that findNearestPlace returns reaches the loop below; if that
                // entry has no fields, the result is empty.
                formats = format.Split( new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries );
                string nearest = findNearestPlace( formats );
                formats = new string[] { nearest };
            }
            else
            {
                if( format.EndsWith( ":" + distanceMark ) )
                {
                    printDistance = true;
                    format = format.TrimEnd( new char[] { ':', 'd' } );
                }
                formats = new string[] { format };
            }

            foreach( string ssf in formats )
            {
                pFormat = ssf;
                bool complete = true;

                // An alternative may carry its own ":d", and printDistance is not reset between
                // alternatives.
                if( pFormat.EndsWith( ":" + distanceMark ) )
                {
                    printDistance = true;
                    pFormat = pFormat.TrimEnd( new char[] { ':', 'd' } );
                }

                if( pFormat.Contains( "|" ) || pFormat.Contains( "~" ) )
                {
                    pFormat = preFormat( pFormat );
                }
                if( pFormat.TrimStart( new char[] { '&' } ).Contains( "&" ) )
                {
                    // In "4&2", ss[0] is the type to list and ss[1] is the parent type. int.Parse
                    // throws FormatException when the parent type is not a number, and only the
                    // first field of the parent type is checked.
                    string[] ss = pFormat.Split( new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries );
                    if( ss.Length > 1 )
                    {
                        pFormat = ss[ 0 ];
                        int parentType = int.Parse( ss[ 1 ], NumberStyles.Integer, CultureInfo.InvariantCulture );
                        PlaceField parent = this.FindFirst( ( PlaceFieldType )parentType );
                        if( ( parent == null ) || ( string.IsNullOrEmpty( parent.Name ) ) )
                        {
                            pFormat = string.Empty;
                            complete = false;
                            // break leaves the loop, so alternatives after one whose parent
                            // condition fails are not tried and the result is empty.
                            break;
                        }
                    }
                }
                int type = 0;
                if( int.TryParse( pFormat.TrimStart( new char[] { '&' } ), NumberStyles.Integer, CultureInfo.InvariantCulture, out type ) )
                {
                    Collection<PlaceField> places = this.FindAll( ( PlaceFieldType )type );
                    if( places.Count > 0 )
                    {
                        // Setting complete to false here means a type with fields was found; the
                        // search stops and pFormat is kept.
                        complete = false;
                    }
                    else
                    {
                        // This type has no fields, so the entry is cleared and the next
                        // alternative is tried.
                        pFormat = string.Empty;
                    }
                }
                if( !complete )
                {
                    break;
                }
            }
            // No entry chosen gives empty text, with no distance mark for a type to be read from.
            if( printDistance && ( pFormat.Length > 0 ) )
            {
                pFormat += ":" + distanceMark;
            }
            return pFormat;
        }
        
        private string findNearestPlace( string[] typeFormats )
        {
            // int.Parse inside typeFromFormatingString throws on a non-numeric entry, so type is
            // never -1 here. selectedIndex becomes 0 even when the first type has no field.
            int type = typeFromFormatingString( typeFormats[ 0 ] );
            int selectedIndex = -1;
            PlaceField selectedField = null;

            PlaceField fieldFromFormat = null;
            PlaceField relatedPlace = null;

            if( type != -1 )
            {
                selectedField = this.FindNearest( ( PlaceFieldType )type );
                selectedIndex = 0;
            }

            for( int i = 1; i < typeFormats.Length; i++ )
            {
                type = typeFromFormatingString( typeFormats[ i ] );
                if( type != -1 )
                {
                    fieldFromFormat = this.FindNearest( ( PlaceFieldType )type );
                    // A later entry wins only when it is strictly nearer, so ties keep the earlier
                    // entry. While the choice is still null, an entry is taken even without a
                    // field. So when no type has fields, the last entry is returned and preFormat
                    // then yields empty text.
                    if( ( selectedField == null ) || ( ( fieldFromFormat != null ) && ( selectedField.Distance > fieldFromFormat.Distance ) ) )
                    {
                        selectedField = fieldFromFormat;
                        selectedIndex = i;
                    }
                }
            }

            // A street gives way to the nearest address when that address's parent has the
            // street's name and an Address entry is among the alternatives. indexOfType picks the
            // first such entry.
            if( ( selectedField != null ) && ( selectedField.Type == PlaceFieldType.Street ) )
            {
                relatedPlace = this.FindNearest( PlaceFieldType.Address );
                int addressIndex = indexOfType( typeFormats, ( int )PlaceFieldType.Address );
                if( ( relatedPlace != null ) && ( relatedPlace.Parent != null ) && ( relatedPlace.Parent.Name == selectedField.Name ) && ( addressIndex != -1 ) )
                {
                    selectedField = relatedPlace;
                    selectedIndex = addressIndex;
                }
            }

            if( selectedIndex != -1 )
            {
                return typeFormats[ selectedIndex ];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// "&amp;4", "&amp;4&amp;2", "4&amp;2" and "4" all give 4. int.Parse throws on non-numeric text, so -1 is
        /// never returned.
        /// </summary>
        private static int typeFromFormatingString( string formatedTypeString )
        {
            int type = -1;
            if( formatedTypeString.StartsWith( "&" ) )
            {
                // What follows the parent-name flag may carry a parent condition too, e.g. "&4&2".
                type = typeFromFormatingString( formatedTypeString.TrimStart( new char[] { '&' } ) );
            }
            else if( formatedTypeString.Contains( "&" ) )
            {
                // Only the number before the first "&" is parsed; the parent condition after it is
                // ignored here.
                type = int.Parse( formatedTypeString.Substring( 0, formatedTypeString.IndexOf( "&" ) ), NumberStyles.Integer, CultureInfo.InvariantCulture );
            }
            else
            {
                type = int.Parse( formatedTypeString, NumberStyles.Integer, CultureInfo.InvariantCulture );
            }
            return type;
        }

        /// <summary>
        /// Returns the index of the first entry whose type matches, or -1. Each entry checked is
        /// parsed, so a non-numeric one throws.
        /// </summary>
        private static int indexOfType( string[] typeFormats, int type )
        {
            for( int i = 0; i < typeFormats.Length; i++ )
            {
                if( type == typeFromFormatingString( typeFormats[ i ] ) )
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
