/*
 * Lists serial ports in two ways: from SerialPort's name list, filtered to COM names and sorted,
 * or by walking Win32 SetupAPI device sets for the COM-port and USB-device interface classes and
 * reading each device's "PortName" registry value. Every sorted result goes through one comparator
 * that orders names by the number after "COM". EnumerateCOMPorts also reads each device's legacy
 * bus type and pairs it with the name, while GetPortName looks up a single device by instance id.
 * Each Setupapi method opens a device information set, walks it by index until enumeration fails
 * or a match is found, and releases it on every path that opened one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Jalterex.Logging;
using System.IO.Ports;

namespace Jalterex.Ports
{
    public sealed class PortUtils
    {     
        private static ILog _logger = LogManager.GetLogger(typeof(PortUtils));
        /// <summary>
        /// Private constructor; the class has only static members.
        /// </summary>
        private PortUtils() { }

        /// <summary>
        /// Same as <see cref="SerialPort.GetPortNames()"/>
        /// </summary>
        /// <returns></returns>
        public static string[] GetPortNames()
        {
            // Returns the names as the framework reports them, without filtering or sorting.
            return SerialPort.GetPortNames();
        }
        /// <summary>
        /// Matches "COM" followed by digits anywhere in a name and captures the digits as portNr.
        /// It is case-sensitive and unanchored, so "com4" fails while "XCOM4" matches.
        /// </summary>
        private static readonly Regex portRegex = new Regex(@"COM(?<portNr>\d+)\s*", RegexOptions.CultureInvariant | RegexOptions.Compiled);

        /// <summary>
        /// Same as <see cref="SerialPort.GetPortNames()"/>
        /// but filters out non COM ports and sorts them in assending order.
        /// </summary>
        /// <returns></returns>
        public static string[] GetCOMPortNames()
        {
            // Keeps only names the pattern matches, so every kept name has a port number to sort
            // on.
            string[] portNames = Array.FindAll(SerialPort.GetPortNames(), portName => portRegex.IsMatch(portName));
            // Sorts by port number, so COM10, COM2, COM1 becomes COM1, COM2, COM10.
            Array.Sort(portNames, COMPortComparator);
            return portNames;
        }
        /// <summary>
        /// Orders two names by the number after "COM". For "COM3" and "COM12" it returns 3 - 12 =
        /// -9, so COM3 comes first. Equal numbers give 0, and since Array.Sort and List.Sort are
        /// not stable, such names keep no fixed order.
        /// </summary>
        private static int COMPortComparator(string portName1, string portName2)
        {
            int port1, port2;
            // A name without COM<digits>, such as a virtual port pair's, counts as port 0.
            int.TryParse(portRegex.Match(portName1).Groups["portNr"].Value, out port1);
            int.TryParse(portRegex.Match(portName2).Groups["portNr"].Value, out port2);
            // Both numbers are either digit-only parses or 0, so neither is negative and their
            // difference cannot overflow.
            return port1 - port2;
        }

        /// <summary>
        /// Device interface class GUIDs that the enumeration methods pass to SetupDiGetClassDevs.
        /// Callers may also pass them to GetPortName.
        /// </summary>
        public static readonly Guid GUID_DEVINTERFACE_COMPORT = new Guid(0x86E0D1E0, 0x8089, 0x11D0, 0x9C, 0xE4, 0x08, 0x00, 0x3E, 0x30, 0x1F, 0x73);
        public static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid(0xA5DCBF10, 0x6530, 0x11D2, 0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED);

        /// <summary>
        /// Enumerates COM ports on the system, gets the names and sorts them naturally (1,2,3...15 instead of 1,10,12...15,2,3)
        /// </summary>
        /// <returns>a list of COM port names with their bus interface types.</returns>
        public static List<KeyValuePair<string,InterfaceType>> EnumerateCOMPorts()
        {
            List<KeyValuePair<string, InterfaceType>> comPorts = new List<KeyValuePair<string, InterfaceType>>();
            // Each call appends to the same list, so a port reported under both classes appears
            // twice. The bool results are not checked, so a class whose set cannot be opened
            // simply adds nothing.
            Setupapi.EnumerateCOMPorts(comPorts, DeviceClass.COMPORT);
            Setupapi.EnumerateCOMPorts(comPorts, DeviceClass.USB_DEVICE);
            // The comparer parses the number from each name; a PortName without COM<digits> sorts
            // first.
            comPorts.Sort(new PortComparer());

            return comPorts;
        }

        /// <summary>
        /// Similar to EnumerateCOMPorts, but returns only the port names.
        /// </summary>
        /// <returns></returns>
        public static List<string> EnumerateCOMPortNames()
        {
            List<string> comPorts = new List<string>();
            // As above, both classes append to one list, and a name found under both appears
            // twice.
            Setupapi.EnumerateCOMPortNames(comPorts, DeviceClass.COMPORT);
            Setupapi.EnumerateCOMPortNames(comPorts, DeviceClass.USB_DEVICE);
            // Uses the same number ordering as EnumerateCOMPorts, applied to plain names.
            comPorts.Sort(new PortNameComparer());

            return comPorts;
        }

        /// <summary>
        /// Returns the PortName of the device whose instance id equals deviceId. Returns an empty
        /// string when there is no such device or its name cannot be read.
        /// </summary>
        public static string GetPortName(string deviceId, Guid classGuid)
        {
            return Setupapi.GetPortName(deviceId, classGuid);
        }

        /// <summary>
        /// Chooses which interface class GUID a Setupapi enumeration uses.
        /// </summary>
        private enum DeviceClass
        {
            COMPORT = 0,
            USB_DEVICE = 1
        }

        /// <summary>
        /// Bus types read from the device registry. InterfaceTypeUndefined is -1 and the rest count
        /// up from Internal = 0, so Isa = 1 and PCIBus = 5. EnumerateCOMPorts casts the property's
        /// first byte straight to this type, so the order must not change.
        /// </summary>
        public enum InterfaceType
        {
            InterfaceTypeUndefined = -1,
            Internal,
            Isa,
            Eisa,
            MicroChannel,
            TurboChannel,
            PCIBus,
            VMEBus,
            NuBus,
            PCMCIABus,
            CBus,
            MPIBus,
            MPSABus,
            ProcessorInternal,
            InternalPowerBus,
            PNPISABus,
            PNPBus,
            MaximumInterfaceType
        }
        /// <summary>
        /// Adapts the name comparator to List.Sort by comparing the pair keys; the interface type
        /// plays no part.
        /// </summary>
        private class PortComparer : IComparer< KeyValuePair<string, InterfaceType> >
        {
            public int Compare(KeyValuePair<string, InterfaceType> x, KeyValuePair<string, InterfaceType> y)
            {
                return PortUtils.COMPortComparator(x.Key, y.Key);
            }
        }
        /// <summary>
        /// Adapts the name comparator to List&lt;string&gt;.Sort.
        /// </summary>
        private class PortNameComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return PortUtils.COMPortComparator(x, y);
            }
        }
        /// <summary>
        /// Works by using the Win32 SetupAPI and reads port names from the device registry keys.
        /// </summary>
        private static class Setupapi
        {
            /// <summary>
            /// The RegQueryValueEx return code that counts as success.
            /// </summary>
            private const int ERROR_SUCCESS = 0;
            /// <summary>
            /// Failure value returned by SetupDiGetClassDevs and SetupDiOpenDevRegKey.
            /// </summary>
            private static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

            /// <summary>
            /// Flags for SetupDiGetClassDevs. Of these, only DIGCF_PRESENT, DIGCF_DEVICEINTERFACE
            /// and DIGCF_ALLCLASSES are passed as flags below.
            /// </summary>
            private const UInt32 DIGCF_DEFAULT = 0x00000001;
            private const UInt32 DIGCF_PRESENT = 0x00000002;
            private const UInt32 DIGCF_ALLCLASSES = 0x00000004;
            private const UInt32 DIGCF_PROFILE = 0x00000008;
            private const UInt32 DIGCF_DEVICEINTERFACE = 0x00000010;

            /// <summary>
            /// Scope values for SetupDiOpenDevRegKey; DICS_FLAG_GLOBAL is the one passed.
            /// </summary>
            private const UInt32 DICS_FLAG_GLOBAL = 0x00000001;
            private const UInt32 DICS_FLAG_CONFIGSPECIFIC = 0x00000002;
            private const UInt32 DICS_FLAG_CONFIGGENERAL = 0x00000004;

            private const UInt32 DICS_ENABLE = 0x00000001;
            private const UInt32 DICS_DISABLE = 0x00000002;
            private const UInt32 DICS_PROPCHANGE = 0x00000003;
            private const UInt32 DICS_START = 0x00000004;
            private const UInt32 DICS_STOP = 0x00000005;

            /// <summary>
            /// Key types for SetupDiOpenDevRegKey; DIREG_DEV selects the key that is read for
            /// PortName.
            /// </summary>
            private const UInt32 DIREG_DEV = 0x00000001;
            private const UInt32 DIREG_DRV = 0x00000002;
            private const UInt32 DIREG_BOTH = 0x00000004;

            /// <summary>
            /// Device registry property read for the bus type in EnumerateCOMPorts.
            /// </summary>
            private const UInt32 SPDRP_LEGACYBUSTYPE = 0x00000014;
            private const UInt32 KEY_QUERY_VALUE = 0x0001;
            private const UInt32 KEY_SET_VALUE = 0x0002;
            private const UInt32 REG_NONE = (0);
            /// <summary>
            /// Only REG_SZ (for PortName) and REG_DWORD (for the bus type) are checked below.
            /// </summary>
            private const UInt32 REG_SZ = (1);
            private const UInt32 REG_EXPAND_SZ = (2);
            private const UInt32 REG_BINARY = (3);
            private const UInt32 REG_DWORD = (4);
            private const UInt32 REG_DWORD_LITTLE_ENDIAN = (4);
            private const UInt32 REG_DWORD_BIG_ENDIAN = (5);
            private const UInt32 REG_LINK = (6);
            private const UInt32 REG_MULTI_SZ = (7);
            private const UInt32 REG_RESOURCE_LIST = (8);
            private const UInt32 REG_FULL_RESOURCE_DESCRIPTOR = (9);
            private const UInt32 REG_RESOURCE_REQUIREMENTS_LIST = (10);
            private const UInt32 REG_QWORD = (11);
            private const UInt32 REG_QWORD_LITTLE_ENDIAN = (11);

            /// <summary>
            /// The int overload lets 0 be passed as the Enumerator argument; the string overload
            /// maps to the same entry point.
            /// </summary>
            [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", SetLastError = true)]
            private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, int Enumerator, IntPtr hwndParent, UInt32 Flags);

            [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", SetLastError = true)]
            private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, [MarshalAs(UnmanagedType.LPTStr)] string Enumerator, IntPtr hwndParent, UInt32 Flags);

            [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInfo", SetLastError = true)]
            private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, UInt32 MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern IntPtr SetupDiOpenDevRegKey(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Scope, UInt32 HwProfile, UInt32 KeyType, UInt32 samDesired);

            /// <summary>
            /// Copies the property into PropertyBuffer and reports its registry type in
            /// PropertyRegDataType.
            /// </summary>
            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Property, out UInt32 PropertyRegDataType, byte[] PropertyBuffer, UInt32 PropertyBufferSize, out UInt32 RequiredSize);
            
            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet,ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, UInt32 DeviceInstanceIdSize, out UInt32 RequiredSize);

            /// <summary>
            /// lpcbData is a byte count on the way in and on the way out; lpData receives the value
            /// as text.
            /// </summary>
            [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, UInt32 lpReserved, out UInt32 lpType, StringBuilder lpData, ref UInt32 lpcbData);

            [DllImport("advapi32.dll", SetLastError = true)]
            private static extern int RegCloseKey(IntPtr hKey);

            /// <summary>
            /// Walks every present device that exposes the chosen interface class. Each device
            /// whose key has a REG_SZ PortName is added, paired with its bus type. Returns false
            /// only when the device set cannot be opened.
            /// </summary>
            public static bool EnumerateCOMPorts(List<KeyValuePair<string, InterfaceType>> comPorts, DeviceClass deviceClass)
            {
                Guid guid = Guid.Empty;
                switch (deviceClass)
                {
                    case DeviceClass.COMPORT:
                        guid = PortUtils.GUID_DEVINTERFACE_COMPORT;
                        break;
                    case DeviceClass.USB_DEVICE:
                        guid = PortUtils.GUID_DEVINTERFACE_USB_DEVICE;
                        break;
                }
                //Get a handle to the internal device information backing store. A caller can 
                //request that only those devices that are currently present in the system be
                //returned by specifying the DIGCF_PRESENT flag.

                IntPtr hDevInfoSet = Setupapi.SetupDiGetClassDevs(ref guid,0 /*Numeration*/, IntPtr.Zero, Setupapi.DIGCF_DEVICEINTERFACE | Setupapi.DIGCF_PRESENT);

                // An invalid handle means no set was created, so there is nothing to release
                // before returning.
                if (hDevInfoSet == Setupapi.INVALID_HANDLE_VALUE)
                    //Function error
                    return false;

                bool more = true;
                SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                // cbSize must hold the marshaled size of the structure before
                // SetupDiEnumDeviceInfo is called, or the call fails.
                uint sizeOfDevInfo = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                devInfo.cbSize = sizeOfDevInfo;
                UInt32 i = 0;

                //Receive information about an enumerated device information element.
                //Output BOOL TRUE if the function completed without error, else FALSE.
                while (more)
                {
                    // Index i walks the set from 0. The first false result, normally just past the
                    // last device, ends the loop.
                    more = Setupapi.SetupDiEnumDeviceInfo(hDevInfoSet, i, ref devInfo);
                    if (more)
                    {
                        //Open a key to hardware profile specific configuration information storage.
                        //Output Returns a handle to the Plug and Play (PnP) device information element's
                        //configuration-specific key. If the function fails, the return value is INVALID_HANDLE_VALUE.
                        //  typedef HKEY                 *PHKEY;
                        IntPtr hDeviceRegistryKey = Setupapi.SetupDiOpenDevRegKey(hDevInfoSet, ref devInfo, Setupapi.DICS_FLAG_GLOBAL
                                                                                , 0, Setupapi.DIREG_DEV, Setupapi.KEY_QUERY_VALUE);

                        // A device whose key cannot be opened is skipped.
                        if (hDeviceRegistryKey != Setupapi.INVALID_HANDLE_VALUE)
                        {
                            // 256 bytes go in as the buffer size, and RegQueryValueEx writes back
                            // how many it used.
                            UInt32 lpcbData = 256;
                            StringBuilder propertyValueBuffer = new StringBuilder(256);
                            //type / arguments type
                            UInt32 pType;

                            // query port name value. "PortName"
                            if (Setupapi.RegQueryValueEx(hDeviceRegistryKey, "PortName", 0, out pType, propertyValueBuffer, ref lpcbData) == ERROR_SUCCESS && pType == REG_SZ)
                            {
                                UInt32 regDataType;
                                UInt32 requiredSize = 0;
                                // This constant equals 16, the length of propertyBuffer, so it
                                // serves as the buffer size here.
                                UInt32 propertyBufferSize = DIGCF_DEVICEINTERFACE;
                                byte[] propertyBuffer = new byte[16];
                                bool propertyRead = Setupapi.SetupDiGetDeviceRegistryProperty(hDevInfoSet, ref devInfo, SPDRP_LEGACYBUSTYPE, out regDataType, propertyBuffer, propertyBufferSize, out requiredSize);

                                // A port is listed when the bus type property is a REG_DWORD, or
                                // with an undefined type when the device has no such property.
                                if (!propertyRead || regDataType == REG_DWORD)
                                {
                                    comPorts.Add(new KeyValuePair<string, InterfaceType>(propertyValueBuffer.ToString(),
                                        propertyRead ? (InterfaceType)(propertyBuffer[0]) : InterfaceType.InterfaceTypeUndefined));
                                }
                            }
                            // The key is closed for every device whose key was opened, whether or
                            // not a name was found.
                            Setupapi.RegCloseKey(hDeviceRegistryKey);
                        }
                    }
                    i++;
                }
                // The set is released once after the walk; the bool result is not checked.
                Setupapi.SetupDiDestroyDeviceInfoList(hDevInfoSet);
                return true;
            }
            /// <summary>
            /// Same walk as EnumerateCOMPorts, but it collects only the REG_SZ PortName values and
            /// does not read the bus type.
            /// </summary>
            public static bool EnumerateCOMPortNames(List<string> portNames, DeviceClass deviceClass)
            {
                Guid guid = Guid.Empty;
                switch (deviceClass)
                {
                    case DeviceClass.COMPORT:
                        guid = PortUtils.GUID_DEVINTERFACE_COMPORT;
                        break;
                    case DeviceClass.USB_DEVICE:
                        guid = PortUtils.GUID_DEVINTERFACE_USB_DEVICE;
                        break;
                }
                IntPtr hDevInfoSet = Setupapi.SetupDiGetClassDevs(ref guid, 0 /*Numeration*/, IntPtr.Zero, Setupapi.DIGCF_DEVICEINTERFACE | Setupapi.DIGCF_PRESENT);
                
                if (hDevInfoSet == Setupapi.INVALID_HANDLE_VALUE)
                    //Function error
                    return false;

                SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                uint sizeOfDevInfo = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                devInfo.cbSize = sizeOfDevInfo;

                //Receive information about an enumerated device information element.
                //Output BOOL TRUE if the function completed without error, else FALSE.
                for (UInt32 i = 0; Setupapi.SetupDiEnumDeviceInfo(hDevInfoSet, i, ref devInfo); i++)
                {
                    //Open a key to hardware profile specific configuration information storage.
                    //Output Returns a handle to the Plug and Play (PnP) device information element's
                    //configuration-specific key. If the function fails, the return value is INVALID_HANDLE_VALUE.
                    //  typedef HKEY                 *PHKEY;
                    IntPtr hDeviceRegistryKey = Setupapi.SetupDiOpenDevRegKey(hDevInfoSet, ref devInfo, Setupapi.DICS_FLAG_GLOBAL
                                                                            , 0, Setupapi.DIREG_DEV, Setupapi.KEY_QUERY_VALUE);

                    // Devices whose key fails to open are skipped. The others add their name only
                    // when the value is a string.
                    if (hDeviceRegistryKey != Setupapi.INVALID_HANDLE_VALUE)
                    {
                        UInt32 lpcbData = 256;
                        StringBuilder propertyValueBuffer = new StringBuilder(256);
                        //type / arguments type
                        UInt32 pType;

                        // query port name value. "PortName"
                        if (Setupapi.RegQueryValueEx(hDeviceRegistryKey, "PortName", 0, out pType, propertyValueBuffer, ref lpcbData) == ERROR_SUCCESS && pType == REG_SZ)
                            portNames.Add(propertyValueBuffer.ToString());

                        //Close the key.
                        Setupapi.RegCloseKey(hDeviceRegistryKey);
                    }
                }
                // Releases the set after the loop ends on the first failed SetupDiEnumDeviceInfo.
                Setupapi.SetupDiDestroyDeviceInfoList(hDevInfoSet);
                return true;
            }

            /// <summary>
            /// Managed copy of the native SP_DEVINFO_DATA. Its field order and types must match,
            /// since its Marshal.SizeOf is passed as cbSize and the native call fills it in place.
            /// </summary>
            private struct SP_DEVINFO_DATA
            {
                public uint cbSize;
                public Guid ClassGuid;
                public uint DevInst;
                public IntPtr Reserved;
            }

            /// <summary>
            /// Walks a device set and returns the PortName of the first device whose instance id
            /// equals deviceId. Returns an empty string if the set cannot be created, no device
            /// matches, or the value is not a string.
            /// </summary>
            public static string GetPortName(string deviceId, Guid classGuid)
            {
                // Get Hardware Information
                IntPtr hDevInfoSet = Setupapi.SetupDiGetClassDevs(ref classGuid, 0, IntPtr.Zero, DIGCF_ALLCLASSES);
                // The set is requested with DIGCF_ALLCLASSES and without DIGCF_PRESENT, so it is
                // not limited to devices currently present. An invalid handle returns an empty
                // string with nothing to release.
                if (hDevInfoSet == Setupapi.INVALID_HANDLE_VALUE)
                    return string.Empty;

                // Search device by deviceId
                SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                uint sizeOfDevInfo = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                devInfo.cbSize = sizeOfDevInfo;
                for (UInt32 i = 0; Setupapi.SetupDiEnumDeviceInfo(hDevInfoSet, i, ref devInfo); i++)
                {
                    // Room for 512 characters; an instance id that does not fit makes the call
                    // fail, and that device is skipped.
                    UInt32 requiredSize = 512;
                    StringBuilder builder = new StringBuilder((int)requiredSize);
                    UInt32 reqSize = 0;
                    if (Setupapi.SetupDiGetDeviceInstanceId(hDevInfoSet, ref devInfo, builder, requiredSize, out reqSize))
                    {
                        string deviceInstanceId = builder.ToString();
                        // String.Equals is ordinal and case-sensitive, so deviceId must match the
                        // instance id's exact case.
                        if (deviceInstanceId.Equals(deviceId))
                        {
                            // Get device registry key
                            IntPtr hDeviceRegistryKey = Setupapi.SetupDiOpenDevRegKey(hDevInfoSet, ref devInfo, DICS_FLAG_GLOBAL,
                                                                                    0, DIREG_DEV, KEY_QUERY_VALUE);
                            // If the matched device's key cannot be opened, the search goes on to
                            // later devices.
                            if (hDeviceRegistryKey != Setupapi.INVALID_HANDLE_VALUE)
                            {
                                UInt32 lpcbData = 256;
                                StringBuilder propertyValueBuffer = new StringBuilder(256);
                                UInt32 pType;
                                string portName = string.Empty;

                                // Query port name value
                                if (Setupapi.RegQueryValueEx(hDeviceRegistryKey, "PortName", 0, out pType, propertyValueBuffer, ref lpcbData) == ERROR_SUCCESS && pType == REG_SZ)
                                {
                                    portName = propertyValueBuffer.ToString();
                                }

                                Setupapi.RegCloseKey(hDeviceRegistryKey);
                                // The set is released here because this path returns from inside
                                // the loop.
                                Setupapi.SetupDiDestroyDeviceInfoList(hDevInfoSet);
                                return portName;
                            }
                        }
                    }
                }

                // Destroy the handle
                Setupapi.SetupDiDestroyDeviceInfoList(hDevInfoSet);
                // Reached when no device matched, or when no matched device's key could be opened.
                return string.Empty;
            }
        }
        }
}
