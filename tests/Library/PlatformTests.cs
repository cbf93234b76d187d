/*
 * Tests for the platform services: resource-backed attributes and converters, time-zone splitting
 * and offsets, database objects that join an outer transaction, the generic repository and the
 * persistence facade, scoped storages, logging, serial-port enumeration, UI culture settings and
 * profile-set loading. Several tests change process-wide state: the current HttpContext, console
 * output, an environment variable, the thread's UI culture, and files in temporary and device
 * folders. Each of these tests restores that state in a finally block so later tests see it
 * unchanged. Nested classes supply the minimal subclasses and recording implementations that the
 * tested base types and interfaces need.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using Jalterex.Configuration;
using Jalterex.CoreDbObject;
using Jalterex.GenericRepository;
using Jalterex.Globalization;
using Jalterex.Localization;
using Jalterex.Logging;
using Jalterex.ModuleConfiguration.AT1000;
using Jalterex.Persistence;
using Jalterex.Ports;
using Jalterex.ScopedStorage;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.Library
{
    public class PlatformTests
    {
        public enum Level { Low, High }

        /// <summary>
        /// The attributes look up their keys in the resources that go with the type they are given,
        /// here PlatformTests.
        /// </summary>
        public class Described
        {
            [ResourceDisplayName("LevelName", typeof(PlatformTests)), ResourceDescription("LevelHelp", typeof(PlatformTests)), ResourceCategory("Group", typeof(PlatformTests))]
            public Level Level { get; set; }
        }

        [Fact]
        public void LocalizationAttributesReadTheirTextFromTheTypesAssemblyResources()
        {
            // TypeDescriptor reads the attributes, so DisplayName, Description and Category come
            // from the resource texts under LevelName, LevelHelp and Group instead of from the
            // property name.
            PropertyDescriptor level = TypeDescriptor.GetProperties(typeof(Described))["Level"];
            Assert.Equal("Level of it", level.DisplayName);
            Assert.Equal("How high it is", level.Description);
            Assert.Equal("Settings", level.Category);
        }

        [Fact]
        public void GlobalEnumConverterShowsLocalizedNamesAndReadsThemBack()
        {
            GlobalEnumConverter converter = new GlobalEnumConverter(typeof(Level));
            Assert.Equal("Up high", converter.ConvertToString(Level.High));
            // High has a localized name. Low is expected to fall back to the member name itself,
            // and ConvertFrom must turn either text back into the enum value.
            Assert.Equal("Low", converter.ConvertToString(Level.Low));
            Assert.Equal(Level.High, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "Up high"));
            Assert.Equal(Level.Low, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "Low"));
        }

        [Fact]
        public void BooleanConverterUsesTheLibrarysYesAndNo()
        {
            BooleanTypeConverted converter = new BooleanTypeConverted();
            Assert.Equal("Yes", converter.ConvertToString(true));
            Assert.Equal(false, converter.ConvertFromString("No"));
            // Matching is exact: "No" parses to false, but "no" throws a plain Exception, which
            // Assert.Throws checks by exact type.
            Assert.Throws<Exception>(() => converter.ConvertFromString("no"));
        }

        [Fact]
        public void TimeZoneUtilsSplitsARangeIntoDaysAndIntervals()
        {
            // A zone built from the machine's own standard-time name keeps the splits in the local
            // clock.
            Jalterex.Globalization.TimeZoneInfo here = new Jalterex.Globalization.TimeZoneInfo(TimeZone.CurrentTimeZone.StandardName);
            DateTime from = new DateTime(2026, 1, 1, 10, 0, 0);
            // From 10:00 to 15:00 two days later, pieces end at the next two midnights and then at
            // 15:00, which makes three pieces. A range of zero length gives no pieces.
            List<KeyValuePair<DateTime, DateTime>> days = TimeZoneUtils.SplitToDays(from, new DateTime(2026, 1, 3, 15, 0, 0), here);
            Assert.Equal(3, days.Count);
            Assert.Equal(new DateTime(2026, 1, 2), days[0].Value);
            Assert.Equal(new DateTime(2026, 1, 3, 15, 0, 0), days[2].Value);
            Assert.Empty(TimeZoneUtils.SplitToDays(from, from, here));
            Assert.Equal(2, TimeZoneUtils.SplitToDays2(from, new DateTime(2026, 1, 2, 12, 0, 0), here).Count);
            Jalterex.Globalization.TimeZoneInfo vilnius = new Jalterex.Globalization.TimeZoneInfo("Europe/Vilnius");
            // Given another zone, the first start is shifted by that zone's two-hour winter offset
            // less the local offset.
            Assert.Equal(from + TimeSpan.FromHours(2) - TimeZoneUtils.GetUtcOffset(here, from), TimeZoneUtils.SplitToDays2(from, new DateTime(2026, 1, 2, 12, 0, 0), vilnius)[0].Key);
            List<KeyValuePair<DateTime, DateTime>> hours = TimeZoneUtils.SplitToIntervalsFromTimeSpan(new DateTime(2026, 1, 1, 22, 30, 0), new DateTime(2026, 1, 2, 1, 0, 0), here, TimeSpan.FromHours(1));
            // Hourly pieces from 22:30 to 01:00 end at 23:00, 00:00 and 01:00. The first piece is
            // cut at the next whole hour and the last one at the end of the range.
            Assert.Equal(new[] { 23, 0, 1 }, hours.ConvertAll(piece => piece.Value.Hour));
        }

        [Fact]
        public void UtcOffsetFollowsDaylightSavingTime()
        {
            Jalterex.Globalization.TimeZoneInfo vilnius = new Jalterex.Globalization.TimeZoneInfo("Europe/Vilnius");
            Assert.Equal(TimeSpan.FromHours(2), TimeZoneUtils.GetUtcOffset(vilnius, new DateTime(2026, 1, 15, 12, 0, 0)));
            // An offset of two hours in winter and three in summer shows that daylight saving time
            // is applied. Starting from a UTC time gives the same summer offset.
            Assert.Equal(TimeSpan.FromHours(3), TimeZoneUtils.GetUtcOffset(vilnius, new DateTime(2026, 7, 15, 12, 0, 0)));
            Assert.Equal(TimeSpan.FromHours(3), TimeZoneUtils.GetUtcOffsetFromUtcTime(vilnius, new DateTime(2026, 7, 15, 12, 0, 0)));
            // An unknown zone id already fails in the constructor.
            Assert.Throws<TimeZoneNotFoundException>(() => new Jalterex.Globalization.TimeZoneInfo("No/Such_Zone"));
        }

        [Fact]
        public void DaylightChangesComeFromTheRuleThatHoldsThem()
        {
            Jalterex.Globalization.TimeZoneInfo sydney = new Jalterex.Globalization.TimeZoneInfo("Australia/Sydney");
            // In this southern zone daylight time starts late in the year and ends early in it, so
            // within one year Start falls after End.
            DaylightTime changes = sydney.GetDaylightChanges(2026);
            Assert.Equal(new DateTime(2026, 10, 4), changes.Start.Date);
            Assert.Equal(new DateTime(2026, 4, 5), changes.End.Date);
            Assert.Equal(TimeSpan.FromHours(11), TimeZoneUtils.GetUtcOffset(sydney, new DateTime(2026, 10, 4, 12, 0, 0)));
            // Noon on the start day already has the 11-hour offset. Noon the day before still has
            // 10.
            Assert.Equal(TimeSpan.FromHours(10), TimeZoneUtils.GetUtcOffset(sydney, new DateTime(2026, 10, 3, 12, 0, 0)));
        }

        /// <summary>
        /// All transaction behavior comes from CoreDbTran. This class only fixes its SQLite types.
        /// </summary>
        private sealed class SqliteTran : CoreDbTran<SqliteTransaction, SqliteConnection>
        {
            public SqliteTran(SqliteTransaction transaction) : base(transaction) { }
        }

        /// <summary>
        /// Each connection or transaction the base class asks for is a new SQLite connection. The
        /// transaction factory opens its connection itself before it begins.
        /// </summary>
        private sealed class Notes : CoreDbObject<SqliteTransaction, SqliteConnection>
        {
            private readonly string _connectionString;
            public Notes(string connectionString) { _connectionString = connectionString; }
            protected override SqliteConnection CreateNewDbConnection() { return new SqliteConnection(_connectionString); }
            protected override SqliteTransaction CreateNewDbTransaction() { SqliteConnection c = CreateNewDbConnection(); c.Open(); return c.BeginTransaction(); }

            public void Add(string text)
            {
                // Proxies from the base class, not direct objects, let an outer transaction that
                // holds this object supply its own connection and transaction. The Commit below
                // then stays inside that outer work.
                using (ProxyDbConnection<SqliteConnection> connection = GetDatabaseConnectionProxy())
                {
                    connection.Open();
                    using (ProxyDbTransaction<SqliteTransaction> transaction = GetDatabaseTransactionProxy(connection.Connection))
                    {
                        SqliteCommand command = new SqliteCommand("INSERT INTO notes(text) VALUES (@text)", connection.Connection, transaction.Transaction);
                        command.Parameters.AddWithValue("@text", text);
                        command.ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Counts rows through a separate connection, apart from any transaction the test holds
        /// open.
        /// </summary>
        private static long Count(string connectionString)
        {
            using (SqliteConnection c = new SqliteConnection(connectionString))
            {
                c.Open();
                return (long)new SqliteCommand("SELECT COUNT(*) FROM notes", c).ExecuteScalar();
            }
        }

        [Fact]
        public void DbObjectsJoinAnOuterTransactionThatCommitsOrRollsBackTheirWork()
        {
            // A new database file on every run keeps runs from seeing each other's rows.
            string connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (SqliteConnection c = new SqliteConnection(connectionString))
            {
                c.Open();
                new SqliteCommand("CREATE TABLE notes(text TEXT)", c).ExecuteNonQuery();
            }
            Notes notes = new Notes(connectionString);
            // With no outer transaction the object commits its own work, so there is one row.
            notes.Add("alone");
            Assert.Equal(1, Count(connectionString));

            SqliteConnection outer = new SqliteConnection(connectionString);
            outer.Open();
            IDbTran tran = new SqliteTran(outer.BeginTransaction());
            tran.Add(notes);
            // Adding the same object a second time is accepted, and Contain reports it as held.
            tran.Add(notes);
            Assert.True(tran.Contain(notes));
            // An object already held by one transaction can't join another: adding it to a second
            // transaction on a different connection throws DbaLayerException.
            Assert.Throws<DbaLayerException>(() => ((IDbTran)new SqliteTran(new SqliteConnection("Data Source=:memory:").OpenAndBegin())).Add(notes));
            notes.Add("inside");
            // The "inside" insert ran in the outer transaction, so the rollback undoes it.
            // Disposing the transaction is expected to close its connection, and the count stays
            // at 1.
            tran.Rollback();
            tran.Dispose();
            Assert.Equal(ConnectionState.Closed, outer.State);
            Assert.Equal(1, Count(connectionString));
            // After dispose the object no longer belongs to the transaction and commits on its own
            // again.
            notes.Add("after");
            Assert.Equal(2, Count(connectionString));
        }

        private sealed class Entity { }

        /// <summary>
        /// Records each data call in the order it arrives, so the repository's delegation can be
        /// checked call by call.
        /// </summary>
        private sealed class RecordingUnitOfWork : IUnitOfWork
        {
            public readonly List<string> Calls = new List<string>();
            public ITransaction BeginTransaction() { return null; }
            public void EndTransaction(ITransaction transaction) { }
            public void Attach<TEntity>(TEntity entity) where TEntity : class { }
            public void Detach<TEntity>(TEntity entity) where TEntity : class { }
            public void Insert<TEntity>(TEntity entity) where TEntity : class { Calls.Add("Insert"); }
            public void Update<TEntity>(TEntity entity) where TEntity : class { Calls.Add("Update"); }
            public void Delete<TEntity>(TEntity entity) where TEntity : class { Calls.Add("Delete"); }
            public TEntity GetById<TEntity, TPrimaryKey>(TPrimaryKey pk) where TEntity : class { Calls.Add("GetById " + pk); return null; }
            public IEnumerable<TEntity> GetAll<TEntity>() where TEntity : class { Calls.Add("GetAll"); return new TEntity[0]; }
            public void Flush() { }
            public void Dispose() { }
        }

        [Fact]
        public void GenericRepositoryHandsEachCallToItsUnitOfWork()
        {
            RecordingUnitOfWork unitOfWork = new RecordingUnitOfWork();
            GenericRepository<Entity, int> repository = new GenericRepository<Entity, int>(unitOfWork);
            repository.Insert(new Entity());
            repository.Update(new Entity());
            repository.Delete(new Entity());
            repository.GetById(7);
            repository.GetAll();
            // Each repository call reaches the unit of work exactly once, with the key passed
            // through unchanged. A null unit of work is refused in the constructor.
            Assert.Equal(new[] { "Insert", "Update", "Delete", "GetById 7", "GetAll" }, unitOfWork.Calls);
            Assert.Throws<ArgumentNullException>(() => new GenericRepository<Entity, int>(null));
        }

        [Fact]
        public void GenericRepositoryMockKeepsEntitiesInAList()
        {
            GenericRepositoryMock<Entity, int> mock = new GenericRepositoryMock<Entity, int>();
            Entity entity = new Entity();
            mock.Insert(entity);
            mock.Update(entity);
            // Updating an entity already stored does not add a second copy, and Delete removes it.
            Assert.Single(mock.GetAll());
            mock.Delete(entity);
            Assert.Empty(mock.GetAll());
        }

        /// <summary>
        /// Add returns the new item count, and the facade hands that count back as its own result.
        /// </summary>
        private sealed class ListPersister : IObjectPersister
        {
            public readonly List<object> Stored = new List<object>();
            public bool Read(object entity, object context) { return Stored.Contains(entity); }
            public List<object> ReadList(Type entityType, object context) { return Stored; }
            public void Update(object entity, object context) { }
            public object Add(object entity, object context) { Stored.Add(entity); return Stored.Count; }
            public void Delete(object entity, object context) { Stored.Remove(entity); }
        }

        private sealed class Facade : PersistenceFacade
        {
            /// <summary>
            /// Strings is static, so its list outlives any one facade. The test deletes its item so
            /// the list ends up empty again.
            /// </summary>
            public static readonly ListPersister Strings = new ListPersister();
            /// <summary>
            /// Registers a persister for string only, so every other type has none.
            /// </summary>
            protected override void FillTypeToPersister() { AddPersisterFactory(typeof(string), () => Strings); }
        }

        [Fact]
        public void PersistenceFacadeRoutesCallsToThePersisterOfTheType()
        {
            IPersistenceFacade facade = new Facade();
            Assert.Equal(1, facade.Add("a", null));
            Assert.True(facade.Read("a", null));
            Assert.Single(facade.ReadList(typeof(string), null));
            facade.Delete("a", null);
            Assert.False(facade.Read("a", null));
            // Entity has no registered persister, so the facade throws PersistenceException
            // instead of ignoring the call.
            Assert.Throws<PersistenceException>(() => facade.Add(new Entity(), null));
        }

        [Fact]
        public void ScopedStoragesKeepValuesInTheirScope()
        {
            IScopedStorage domain = new AppDomainScopedStorage();
            domain["k"] = 1;
            // Every instance of the app-domain storage shares the same values, so a new instance
            // sees k.
            Assert.Equal(1, new AppDomainScopedStorage()["k"]);
            // Thousands of parallel reads and writes on other keys must not lose or damage k,
            // which still reads 1 afterwards.
            System.Threading.Tasks.Parallel.For(0, 20000, i => domain["k" + i] = domain["k" + (i / 2)]);
            Assert.Equal(1, domain["k"]);

            IScopedStorage thread = new ThreadScopedStorage();
            thread["k"] = 2;
            // Starts non-null, so a null afterwards proves the worker really read the storage.
            object other = 0;
            Thread worker = new Thread(() => other = thread["k"]);
            worker.Start();
            worker.Join();
            Assert.Equal(2, thread["k"]);
            // Each thread has its own values: the worker sees nothing under the key set on the
            // test thread.
            Assert.Null(other);

            IScopedStorage request = new HttpRequestScopedStorage();
            request["k"] = 3;
            // With no current HTTP request, a write is dropped and the read gives null.
            Assert.Null(request["k"]);
            // Installing a context gives the storage a request to keep values in. It is cleared in
            // finally so other tests run without one.
            HttpContext.Current = new HttpContext(new HttpRequest("a", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                request["k"] = 3;
                Assert.Equal(3, request["k"]);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void EachMessageIsLoggedOnceHoweverManyFactories()
        {
            new Log4NetLogFactory();
            // A second factory must not set up logging again, so the message reaches the
            // redirected console exactly once.
            ILog log = new Log4NetLogFactory().GetLogger("once");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                log.ErrorFormat("logged {0}", "once");
            }
            finally
            {
                // The original console writer is put back even if logging throws.
                Console.SetOut(console);
            }
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "logged once"));
        }

        [Fact]
        public void PortNamesListTheSerialPortsAndComNamesOnlyComPortsByNumber()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            // A random id keeps these throwaway device files apart from real ports. Two names end
            // in COM numbers, 10 and 9, and the third has none.
            string[] made = { "/dev/ttyUSB-" + id + "COM10", "/dev/ttyUSB-" + id + "COM9", "/dev/ttyUSB-" + id };
            try
            {
                foreach (string name in made)
                    File.WriteAllText(name, "");
                Assert.Contains(made[2], PortUtils.GetPortNames());
                // GetPortNames lists all three, but the COM list keeps only names with a COM
                // number and orders them by that number, 9 before 10, not alphabetically.
                Assert.Equal(new[] { made[1], made[0] }, Array.FindAll(PortUtils.GetCOMPortNames(), name => name.Contains(id)));
            }
            finally
            {
                // Removes the device files whether or not the assertions passed.
                foreach (string name in made)
                    File.Delete(name);
            }
        }

        /// <summary>
        /// Runs a test against the SetupAPI stand-in (stubs/setupapi.c) with these devices: ports of both
        /// classes out of order, a USB device with no PortName, a port with no bus type and a virtual port
        /// whose name has no COM number.
        /// </summary>
        private static void WithSetupApiDevices(Action test)
        {
            string comPort = PortUtils.GUID_DEVINTERFACE_COMPORT.ToString(), usb = PortUtils.GUID_DEVINTERFACE_USB_DEVICE.ToString();
            string devices = Path.GetTempFileName();
            // Each line holds four fields separated by bars: interface class, instance id, port
            // name and bus type. Some of these fields are left empty on purpose.
            File.WriteAllLines(devices, new[] { comPort + "|ACPI\\PNP0501\\10|COM10|1", usb + "|USB\\VID_0403\\9|COM9|15",
                usb + "|USB\\ROOT_HUB\\0||15", comPort + "|ACPI\\PNP0501\\2|COM2|5", comPort + "|ACPI\\PNP0501\\5|COM5|", comPort + "|ROOT\\PORTS\\0|CNCA0|15" });
            Environment.SetEnvironmentVariable("SETUPAPI_DEVICES", devices);
            try
            {
                test();
            }
            finally
            {
                // Clearing the variable in finally stops the next test from seeing these devices.
                Environment.SetEnvironmentVariable("SETUPAPI_DEVICES", null);
                File.Delete(devices);
            }
        }

        [Fact]
        public void EnumeratedComPortsComeInNumberOrderWithTheirBusTypes()
        {
            // Both classes are merged and the USB hub without a port name is dropped. CNCA0, which
            // has no COM number, comes first, and the rest follow by number. An empty bus type
            // shows as InterfaceTypeUndefined.
            WithSetupApiDevices(() => Assert.Equal(new[] { "CNCA0 PNPBus", "COM2 PCIBus", "COM5 InterfaceTypeUndefined", "COM9 PNPBus", "COM10 Isa" },
                PortUtils.EnumerateCOMPorts().ConvertAll(port => port.Key + " " + port.Value)));
            // Without the environment variable set, no ports are found.
            Assert.Empty(PortUtils.EnumerateCOMPorts());
        }

        [Fact]
        public void EnumeratedComPortNamesComeInNumberOrder()
        {
            WithSetupApiDevices(() => Assert.Equal(new[] { "CNCA0", "COM2", "COM5", "COM9", "COM10" }, PortUtils.EnumerateCOMPortNames()));
        }

        [Fact]
        public void PortNameIsFoundByTheDevicesInstanceId()
        {
            WithSetupApiDevices(() =>
            {
                // Lookup matches the instance id within the given class. A device without a port
                // name and an unknown id both give an empty string, not null.
                Assert.Equal("COM9", PortUtils.GetPortName("USB\\VID_0403\\9", PortUtils.GUID_DEVINTERFACE_USB_DEVICE));
                Assert.Equal("", PortUtils.GetPortName("USB\\ROOT_HUB\\0", PortUtils.GUID_DEVINTERFACE_USB_DEVICE));
                Assert.Equal("", PortUtils.GetPortName("USB\\VID_0403\\1", PortUtils.GUID_DEVINTERFACE_USB_DEVICE));
            });
        }

        /// <summary>
        /// A subclass with no members, so the base class's behavior can be created and tested.
        /// </summary>
        private sealed class CultureSettings : TAppUICultureSettingsBase { }

        [Fact]
        public void UiCultureSettingFallsBackToTheEmbeddedResourceCulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-AT");
                Assert.Equal("en", new CultureSettings().UICulture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                // The test expects "en" both under de-AT and when the setting is set to an empty
                // string. The saved thread culture is restored in finally.
                Assert.Equal("en", new CultureSettings { UICulture = "" }.UICulture);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void ProfileSetLoaderLoadsTheVersionedProfileSet()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, "<ProfileSet><Parameters><Version>1.0</Version></Parameters></ProfileSet>");
            IProfileSet set = ProfileSetLoader.LoadFromFile(file, new Version(1, 0));
            Assert.Equal("1.0", ((DataSet)set).Tables["Parameters"].Rows[0]["Version"]);
            // A data set with no Parameters table is refused.
            Assert.Throws<InvalidOperationException>(() => ProfileSetLoader.Load(new DataSet(), new Version(1, 0)));
            Assert.Throws<InvalidOperationException>(() => ProfileSetLoader.LoadFromFile(file, new Version(2, 0)));
            File.WriteAllText(file, "<ProfileSet><Parameters><Version>1.1</Version></Parameters></ProfileSet>");
            // Versions must match exactly, minor part included: asking for 2.0 fails, and so does
            // a 1.1 file read as 1.0.
            Assert.Throws<InvalidOperationException>(() => ProfileSetLoader.LoadFromFile(file, new Version(1, 0)));
        }
    }

    /// <summary>
    /// Opens a connection and begins a transaction in one expression, for use inside a lambda.
    /// </summary>
    internal static class SqliteExtensions
    {
        public static SqliteTransaction OpenAndBegin(this SqliteConnection connection)
        {
            connection.Open();
            return connection.BeginTransaction();
        }
    }
}
