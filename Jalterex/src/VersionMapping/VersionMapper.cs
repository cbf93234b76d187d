/*
 * Maps a version string to a value read from an XML mapping file, widening the version to wildcard
 * masks and then trying the unnamed group when nothing matches. The file named by MappingFile is
 * deserialized on first use, and a FileSystemWatcher reloads it whenever it is written. Changing
 * MappingFile drops the cached mapping, so the next lookup loads the new file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;
using Jalterex.Logging;
namespace Jalterex.VersionMapping
{
    public static class VersionMapper
    {
        public static string MappingFile
        {
            get
            {
                return mappingFile;
            }
            set
            {
                // Only a different path clears the cache. The next read of VersionMapping then
                // loads the new file and points the watcher at it.
                if( mappingFile != value )
                {
                    mappingFile = value;
                    versionMapping = null;
                }
            }
        }

        public static string Map( string version )
        {
            return Map( version, string.Empty );
        }    

        /// <summary>
        /// Returns null when no mapping file is set. The whole mask search in the requested group
        /// runs before the unnamed group is tried, so a "*" entry in the group beats an exact entry
        /// in the unnamed group.
        /// </summary>
        public static string Map( string version, string group )
        {
            string mappedValue = null;
            if( VersionMapping != null )
            {
                mappedValue = map( version, group );
                if( string.IsNullOrEmpty( mappedValue ) )
                {
                    mappedValue = map( version, string.Empty );
                }
            }
            return mappedValue;
        }

        private static VersionMapping VersionMapping 
        {
            get
            {
                // Checked outside the lock so later reads take no lock, and again inside it so
                // threads racing on first use load once. Load errors are not caught here and reach
                // the caller of Map; versionMapping stays null, so the next call tries again.
                if( versionMapping == null )
                {
                    lock( _lock )
                    {
                        if( ( versionMapping == null ) && ( !string.IsNullOrEmpty( mappingFile ) ) )
                        {
                            versionMapping = loadMapping();

                            fileSystemWatcher.Path = Path.GetDirectoryName( mappingFile );
                            fileSystemWatcher.Filter = Path.GetFileName( mappingFile );
                            fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
                            // Removing the handler before adding it keeps one subscription when a
                            // new MappingFile makes this block run again.
                            fileSystemWatcher.Changed -= new FileSystemEventHandler( fileSystemWatcher_Changed );
                            fileSystemWatcher.Changed += new FileSystemEventHandler( fileSystemWatcher_Changed );
                            fileSystemWatcher.EnableRaisingEvents = true;
                        }
                    }
                }
                return versionMapping;
            }
        }

        static FileSystemWatcher fileSystemWatcher = new FileSystemWatcher();
        
        static void fileSystemWatcher_Changed( object sender, FileSystemEventArgs e )
        {
            if( e.ChangeType == WatcherChangeTypes.Changed )
            {
                if( LogManager.GetLogger().IsDebugEnabled )LogManager.GetLogger().Debug(  string.Format( "File {0} has changed.", e.FullPath ) );
                // Reloads under the same lock as the first load. A file that does not load yet, for
                // example one still being written, keeps the old mapping until its next change.
                lock( _lock )
                {
                    try
                    {
                        versionMapping = loadMapping();
                    }
                    catch( Exception ex )
                    {
                        LogManager.GetLogger().Error( string.Format( "Loading mapping from {0} failed.", e.FullPath ), ex );
                    }
                }
            }
        }
        
        private static VersionMapping loadMapping()
        {
            if( LogManager.GetLogger().IsDebugEnabled )LogManager.GetLogger().Debug( string.Format( "Loading mapping from {0}.", mappingFile ) );
            XmlSerializer serializer = new XmlSerializer( typeof( VersionMapping ) );
            VersionMapping versionMapping = null;
            using( TextReader textReader = new StreamReader( mappingFile ) )
            {
                versionMapping = ( VersionMapping )serializer.Deserialize( textReader );
            }
            return versionMapping;
        }

        /// <summary>
        /// Group names match ignoring case, and a section with no group serves only a null or empty
        /// request. The first matching section wins and a copy of its list is returned, or an empty
        /// list when none matches.
        /// </summary>
        private static List<VersionMappingMappingsMapping> getMappings( string group )
        {
            foreach( VersionMappingMappings versionMappings in VersionMapping.Mappings )
            {
                if( ( !string.IsNullOrEmpty( versionMappings.Group ) && versionMappings.Group.Equals( group, StringComparison.OrdinalIgnoreCase ) ) 
                  || ( string.IsNullOrEmpty( versionMappings.Group ) && string.IsNullOrEmpty( group ) ) )
                {
                    return new List<VersionMappingMappingsMapping>( versionMappings.Mapping );
                }
            }

            return new List<VersionMappingMappingsMapping>();
        }

        private static string getValue( string group, string version )
        {
            List<VersionMappingMappingsMapping> versionMappings = getMappings( group );
            foreach( VersionMappingMappingsMapping versionMapping in versionMappings )
            {
                if( versionMapping.Version.Equals( version, StringComparison.OrdinalIgnoreCase ) )
                {
                    return versionMapping.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Widens a version by one level: "1.2.3" gives "1.2.*", then "1.*", then "*", then null. A
        /// version without a dot, such as "7", gives "*".
        /// </summary>
        private static string getNextVersionMask( string version )
        {
            string next = version.TrimEnd( '*', '.' );
            if( string.IsNullOrEmpty( next ) )
            {
                return null;
            }
            else
            {
                next = next.Substring( 0, next.LastIndexOf( '.' ) + 1 );
                next = next + '*';
                return next;
            }
        }

        private static string map( string version, string group )
        {
            string mappedValue;

            // The lookup runs at least once, so an empty version is still tried as it is. An empty
            // value in the file counts as no match, and widening goes on until a value is found or
            // the masks run out.
            do
            {
                mappedValue = getValue( group, version );
                if( !string.IsNullOrEmpty( version ) )
                {
                    version = getNextVersionMask( version );
                }
            } while( string.IsNullOrEmpty( mappedValue ) && !string.IsNullOrEmpty( version ) );

            return mappedValue;
        }

        /// <summary>
        /// Shared by the first load and every reload, so a reload never overlaps a first load.
        /// </summary>
        private static object _lock = new object();
        static string mappingFile;
        static VersionMapping versionMapping;
    }
}
