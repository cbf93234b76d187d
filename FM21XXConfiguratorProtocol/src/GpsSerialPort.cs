/*
 * Drives the device over one serial port, as the single instance every window shares. Each public
 * request goes through Run, which runs it on a new thread; the body calls Connect, then exchanges
 * lines with Ask and Written, while a reader thread splits incoming bytes into reply lines on a
 * queue. Events the body raises are only queued in _pending and posted to the caller's context
 * when the request ends, except SendFile's progress, which is posted at once. The profile requests
 * walk the sections table in order, selecting the flash profile first.
 */
namespace FM21XXConfigurator.Protocol
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using FM21XXConfigurator.Common;
    using FM21XXConfigurator.Protocol.Parsing;
    using FM21XXConfigurator.Protocol.Requesting;

    /// <summary>
    /// The device on its serial port. One request runs at a time: a request made while
    /// <see cref="IsBusy"/> is ignored. Each request returns at once and runs on a thread of its
    /// own: it opens the port when it is closed and pings the device, then exchanges its lines
    /// (replies are read on the port's own thread); its events are raised when it has ended, on the
    /// caller's synchronization context, after IsBusy is cleared.
    /// </summary>
    public sealed class GpsSerialPort
    {
        private static readonly GpsSerialPort instance = new GpsSerialPort();

        /// <summary>The profile sections, in the order they are written and read.</summary>
        private static readonly Section[] sections = new[]
        {
            new Section("IO", new ProfileParserIO(), p => new ProfileSetIO(p)),
            new Section("Gsm", new ProfileParserRow("Gsm", 11, new[] { "Gsm" }, ""), p => new ProfileSetGsm(p)),
            new Section("Operator", new ProfileParserRow("Operator", 12,
                new[] { "SendPeriod", "OperatorCode", "SendWeekDay", "SendDayTime", "SendDayTimeUnused", "SmsWeekDay", "SmsDayTime", "SmsDayTimeUnused", "TimeStep" },
                "60,,0,0,0,0,0,0,10"), p => new ProfileSetOperator(p)),
            new Section("Securnum", new ProfileParserRow("Securnum", 13, new[] { "ServerNum", "Securenum" }, ","), p => new ProfileSetSecurenum(p)),
        };

        /// <summary>Global parameters on the wire, in this order.</summary>
        private static readonly string[] parameterColumns = { "RecordSearch", "SIM_PIN", "REC_REFR_TMO", "SLEEP_TMO", "MOVE_DETECT" };

        /// <summary>
        /// Guards only the check-and-set of _busy in Run, so two callers cannot both start a
        /// request.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Volatile because the reader thread polls it: Close sets it to null, which ends the
        /// reader's loop.
        /// </summary>
        private volatile SerialPort _port;
        private Thread _reader;
        /// <summary>
        /// Complete reply lines from the reader, created anew with each opened port; requests drain
        /// it before writing.
        /// </summary>
        private BlockingCollection<string> _replies;
        private string _portName;
        /// <summary>
        /// Set in Run under the lock and cleared by the request thread without it; volatile so
        /// IsBusy on another thread sees the change.
        /// </summary>
        private volatile bool _busy;
        /// <summary>
        /// Events queued by the running request; Run gives each request a fresh list.
        /// </summary>
        private List<Action> _pending;

        private GpsSerialPort()
        {
            // Three seconds per reply unless a caller changes it; Connect also uses it as the
            // port's write timeout.
            ReadTimeout = 3000;
        }

        public static GpsSerialPort Instance
        {
            get { return instance; }
        }

        public event EventHandler<DeviceFoundEventArgs> DeviceFound;
        public event EventHandler<ProfileReceivedEventArgs> ProfileReceived;
        public event EventHandler<ProfileSentEventArgs> ProfileSent;
        public event EventHandler<ImeiReceivedEventArgs> ImeiReceived;
        public event EventHandler<DeviceResetEventArgs> DeviceReseted;
        public event EventHandler<ActualProfileReceivedEventArgs> ActualProfileReceived;
        public event EventHandler<FirmwareVersionReceivedEventArgs> FirmwareVersionReceived;
        public event EventHandler<CodeVersionReceivedEventArgs> CodeVersionReceived;
        public event EventHandler<ParametersReceivedEventArgs> ParametersReceived;
        public event EventHandler<DataValidatedEventArgs> DataValidated;
        public event EventHandler<GpsSerialPortErrorEventArgs> Error;
        public event EventHandler Timeout;
        public event EventHandler ParametersWritten;
        /// <summary>Raised when the device's modem has been set up.</summary>
        public event EventHandler ModemSetup;
        public event EventHandler<FileTransmissionEventArgs> FileTransmissionProgress;

        /// <summary>Setting another name closes the port; the next request opens the new one.</summary>
        public string PortName
        {
            get { return _portName; }
            set
            {
                // Setting the same name keeps an open port open.
                if (value != _portName)
                {
                    Close();
                    _portName = value;
                }
            }
        }

        /// <summary>How long a reply is awaited, in milliseconds.</summary>
        public int ReadTimeout { get; set; }

        public bool IsBusy
        {
            get { return _busy; }
        }

        public bool IsOpen
        {
            get { return _port != null && _port.IsOpen; }
        }

        /// <summary>Closes the port; false when it was not open.</summary>
        public bool Close()
        {
            // _port is cleared before joining, so the reader's loop condition fails and the thread
            // ends.
            SerialPort port = _port;
            _port = null;
            if (port == null)
                return false;
            // The reader stops first (within its 200 ms wait): a read after the port has closed
            // could reach whatever file takes over its descriptor.
            _reader.Join();
            try
            {
                // An IOException while closing is ignored; _port is already null either way.
                port.Close();
            }
            catch (IOException)
            {
            }
            return true;
        }

        public void ReadProfile(int profileNum, Profile profile)
        {
            Run(delegate
            {
                // Starts as Failed so that a failed Connect or any exception reports Failed.
                ProfileReceivedResult result = ProfileReceivedResult.Failed;
                try
                {
                    if (Connect())
                    {
                        // Throws unless the device accepts the profile number, which ends the
                        // request before any section is read.
                        SelectFlash(profileNum);
                        ProfileReceivedResult read = ProfileReceivedResult.Success;
                        foreach (Section section in sections)
                        {
                            bool parsed;
                            // The reader cut the end token off the line; it is put back so the
                            // parser gets the line whole.
                            section.Parser.Fill(Ask(new PlainRequest(Constants.SectionRead + section.Name)) + Constants.ResponsePacketEndToken, profile, out parsed);
                            // One unparsed section marks the whole read InvalidProfile, but the
                            // later sections are still read.
                            if (!parsed)
                                read = ProfileReceivedResult.InvalidProfile;
                        }
                        result = read;
                    }
                }
                finally
                {
                    // Queued in finally, so on a timeout ProfileReceived(Failed) is raised before
                    // the Timeout event that Run queues afterwards.
                    Raise(ProfileReceived, new ProfileReceivedEventArgs(result));
                }
            });
        }

        public void SendProfile(int profileNum, Profile profile)
        {
            Run(delegate
            {
                bool sent = false;
                try
                {
                    if (Connect())
                    {
                        SelectFlash(profileNum);
                        foreach (Section section in sections)
                            Written(Constants.SectionReply, Ask(section.Write(profile)));
                        sent = true;
                    }
                }
                finally
                {
                    Raise(ProfileSent, new ProfileSentEventArgs(sent));
                }
            });
        }

        public void GetImei()
        {
            Run(delegate
            {
                // The IMEI is the reply with its prefix removed.
                if (Connect())
                    Raise(ImeiReceived, new ImeiReceivedEventArgs(Ask(new ImeiRequest(), Constants.ImeiReply)));
            });
        }

        public void ResetDevice()
        {
            Run(delegate
            {
                if (Connect())
                {
                    // DeviceReseted is raised only after the reset reply came back with the
                    // expected prefix.
                    Ask(new ResetDeviceRequest(), Constants.ResetReply);
                    Raise(DeviceReseted, new DeviceResetEventArgs());
                }
            });
        }

        /// <summary>Asks for the device's info line and reports the part asked for.</summary>
        public void GetPeriodicInfo(PeriodicInfoData data)
        {
            Run(delegate
            {
                if (!Connect())
                    return;
                // The reply, after its prefix, must hold exactly two comma-separated fields: e.g.
                // "2,1.3" gives profile 2 and version 1.3.
                string[] info = Ask(new ActualProfileRequest(), Constants.InfoReply).Split(',');
                if (info.Length != 2)
                    throw new InvalidDataException("Device info not recognized: " + string.Join(",", info));
                if (data == PeriodicInfoData.ActualProfile)
                    Raise(ActualProfileReceived, new ActualProfileReceivedEventArgs(int.Parse(info[0], Globalization.FormatProvider)));
                else
                    Raise(CodeVersionReceived, new CodeVersionReceivedEventArgs(new Version(info[1])));
            });
        }

        public void ReadParameters()
        {
            Run(delegate
            {
                if (!Connect())
                    return;
                string values = Ask(new ParametersRequest(), Constants.ParametersReply);
                GlobalParameters parameters = new GlobalParameters();
                // A reply that does not fill the row ends the request, reported as Error.
                if (!Globalization.TryFromWire(values, parameters.Tables["Parameters"].Rows[0], parameterColumns))
                    throw new InvalidDataException("Parameters not recognized: " + values);
                // Marks the freshly filled row unchanged, so later edits show up as changes.
                parameters.AcceptChanges();
                Raise(ParametersReceived, new ParametersReceivedEventArgs(parameters));
            });
        }

        public void WriteParameters(GlobalParameters parameters)
        {
            Run(delegate
            {
                if (!Connect())
                    return;
                string values = Globalization.ToWire(parameters.Tables["Parameters"].Rows[0], parameterColumns);
                // Parameter writes are answered with the "S:" prefix rather than the section reply
                // prefix; ParametersWritten follows only an accept.
                if (Written("S:", Ask(new PlainRequest(Constants.ParametersSet + values))))
                    Raise(ParametersWritten, EventArgs.Empty);
            });
        }

        public void GetFirmwareVersion()
        {
            Run(delegate
            {
                if (Connect())
                    Raise(FirmwareVersionReceived, new FirmwareVersionReceivedEventArgs(Ask(new PlainRequest(Constants.FirmwareRequest), Constants.FirmwareReply)));
            });
        }

        /// <summary>
        /// Puts the device in UART boot mode and sends it the file, reporting progress up to
        /// <see cref="TransmissionState.Finished"/> or <see cref="TransmissionState.Failed"/>;
        /// false when the port is busy and nothing is sent.
        /// </summary>
        public bool SendFile(string fileName)
        {
            // Captured here on the caller's thread, as Run does, but progress is posted straight
            // away instead of waiting for the request to end.
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            Action<int, TransmissionState> progress = (percent, state) =>
                context.Post(delegate
                {
                    EventHandler<FileTransmissionEventArgs> handler = FileTransmissionProgress;
                    if (handler != null)
                        handler(this, new FileTransmissionEventArgs(percent, state));
                }, null);
            return Run(delegate
            {
                TransmissionState end = TransmissionState.Failed;
                int percent = 0;
                try
                {
                    // Read before Started is reported: a missing file ends as Failed at 0% with an
                    // Error event, and nothing is written to the port.
                    byte[] file = File.ReadAllBytes(fileName);
                    progress(0, TransmissionState.Started);
                    if (!Connect())
                        return;
                    Ask(new UartBootModeSetRequest(), Constants.BootModeReply);
                    // The length header goes out as one line, then the raw bytes follow with no
                    // framing.
                    _port.Write(Constants.FileStart + file.Length.ToString(CultureInfo.InvariantCulture) + Constants.RequestPacketEndToken);
                    const int chunk = 256;
                    for (int sent = 0; sent < file.Length; sent += chunk)
                    {
                        _port.Write(file, sent, Math.Min(chunk, file.Length - sent));
                        // 100L keeps the product from overflowing int for large files; a 600-byte
                        // file reports 42, 85 and 100 after its three chunks of 256, 256 and 88
                        // bytes.
                        percent = (int)(100L * Math.Min(sent + chunk, file.Length) / file.Length);
                        progress(percent, TransmissionState.Sending);
                    }
                    string reply;
                    // Waits once for the device's verdict on the whole file, taking straight from
                    // the queue without the drain and write of TryAsk.
                    if (!_replies.TryTake(out reply, ReadTimeout))
                        throw new TimeoutException("No reply to the file.");
                    if (reply != Constants.FileReceived)
                        throw new InvalidDataException("File not accepted: " + reply);
                    end = TransmissionState.Finished;
                    percent = 100;
                }
                finally
                {
                    // Always the last progress report: 100 with Finished, or the percent reached
                    // with Failed.
                    progress(percent, end);
                }
            });
        }

        #region Exchange

        /// <summary>
        /// Starts one request on a thread of its own unless one is running (false then). When it
        /// ends, the events it queued are raised, in order, on the caller's context: a missing
        /// reply as Timeout, any other failure as Error.
        /// </summary>
        private bool Run(Action body)
        {
            // Captured before the thread starts; without a context, as on a plain thread, the
            // default context posts the events to the thread pool.
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            lock (_lock)
            {
                // A second request while one runs is dropped, not queued; the caller learns of it
                // only from the false result.
                if (_busy)
                    return false;
                _busy = true;
                _pending = new List<Action>();
            }
            Thread thread = new Thread(delegate()
            {
                try
                {
                    body();
                }
                catch (TimeoutException)
                {
                    // Any TimeoutException, from a reply wait or a write that outruns
                    // WriteTimeout, becomes the Timeout event, queued after whatever the body's
                    // finally blocks queued.
                    Raise(Timeout, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Raise(Error, new GpsSerialPortErrorEventArgs(ex));
                }
                // Taken before _busy is cleared: once it is false, another Run may replace
                // _pending.
                List<Action> pending = _pending;
                _busy = false;
                // Raised in the order queued; since _busy is already false, a handler may start
                // the next request at once.
                context.Post(delegate
                {
                    foreach (Action raise in pending)
                        raise();
                }, null);
            });
            // Background threads do not keep the process alive after the main window closes.
            thread.IsBackground = true;
            thread.Name = "GpsSerialPort request";
            thread.Start();
            return true;
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            // Wraps the typed handler so both overloads share one queue; the subscriber list is
            // read now, so a handler added later is not called for this event.
            Raise(handler == null ? null : new EventHandler((s, e) => handler(s, args)), args);
        }

        /// <summary>Queues the event, to be raised when the request has ended.</summary>
        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
                _pending.Add(() => handler(this, args));
        }

        /// <summary>
        /// Opens the port if it is closed and pings the device; reports DeviceFound false (and returns
        /// false) when the port does not open or the device does not answer.
        /// </summary>
        private bool Connect()
        {
            if (!IsOpen)
            {
                try
                {
                    // 115200 baud, 8 data bits, no parity, one stop bit.
                    SerialPort port = new SerialPort(_portName ?? string.Empty, 115200, Parity.None, 8, StopBits.One);
                    port.Encoding = Encoding.UTF8;
                    // The short read timeout lets the reader wake every 200 ms to see whether the
                    // port was closed.
                    port.ReadTimeout = 200;
                    // Taken at open; a later change of ReadTimeout does not reach the open port's
                    // writes.
                    port.WriteTimeout = ReadTimeout;
                    port.Open();
                    _replies = new BlockingCollection<string>();
                    // The reader gets its own port and queue as locals, so a reader of an old port
                    // can never feed a newer port's queue.
                    BlockingCollection<string> replies = _replies;
                    _reader = new Thread(() => ReadReplies(port, replies)) { IsBackground = true, Name = "GpsSerialPort reader" };
                    // Set before the reader starts: its loop runs only while _port is this port.
                    _port = port;
                    _reader.Start();
                }
                catch (Exception)
                {
                    // A port that cannot be opened (wrong name, in use) reports DeviceFound false
                    // instead of an Error.
                    Raise(DeviceFound, new DeviceFoundEventArgs(false, _portName));
                    return false;
                }
            }
            string reply;
            // Pings on every request, even on an open port; a missing answer here is reported as
            // DeviceFound false, not as Timeout.
            if (!TryAsk(new PingRequest(), out reply) || !reply.StartsWith(Constants.PingReply, StringComparison.Ordinal))
            {
                Raise(DeviceFound, new DeviceFoundEventArgs(false, _portName));
                return false;
            }
            return true;
        }

        /// <summary>Reads reply lines until the port is closed.</summary>
        private void ReadReplies(SerialPort port, BlockingCollection<string> replies)
        {
            byte[] buffer = new byte[1024];
            Decoder decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            StringBuilder line = new StringBuilder();
            while (_port == port)
            {
                int count;
                try
                {
                    count = port.BaseStream.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    // Any other read failure ends the reader thread for good.
                    break;
                }
                // The decoder holds a multi-byte UTF-8 character split across two reads until its
                // last byte arrives.
                line.Append(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
                string text = line.ToString();
                int end;
                // Splits off every complete line: with "AB", the end token and "CD" buffered, "AB"
                // is queued and "CD" waits for more bytes.
                while ((end = text.IndexOf(Constants.ResponsePacketEndToken, StringComparison.Ordinal)) >= 0)
                {
                    // A trailing carriage return is dropped, so a line ending in CR before the
                    // token reads the same as one without it.
                    replies.Add(text.Substring(0, end).TrimEnd('\r'));
                    text = text.Substring(end + Constants.ResponsePacketEndToken.Length);
                }
                line.Length = 0;
                line.Append(text);
            }
        }

        private bool TryAsk(IRequestPacket request, out string reply)
        {
            string stale;
            // Drops replies left from earlier exchanges so the next line taken answers this
            // request.
            while (_replies.TryTake(out stale))
            {
            }
            _port.Write(request.Request);
            // Waits at most ReadTimeout ms; false when no line came.
            return _replies.TryTake(out reply, ReadTimeout);
        }

        /// <summary>The reply line; TimeoutException when none comes in time.</summary>
        private string Ask(IRequestPacket request)
        {
            string reply;
            if (!TryAsk(request, out reply))
                throw new TimeoutException("No reply to " + request.Request.Trim());
            return reply;
        }

        /// <summary>The reply without its expected prefix; InvalidDataException for another reply.</summary>
        private string Ask(IRequestPacket request, string prefix)
        {
            string reply = Ask(request);
            if (!reply.StartsWith(prefix, StringComparison.Ordinal))
                throw new InvalidDataException("Unexpected reply to " + request.Request.Trim() + ": " + reply);
            return reply.Substring(prefix.Length);
        }

        private void SelectFlash(int profileNum)
        {
            // The device must answer with the section reply prefix plus Accepted, or
            // InvalidDataException ends the request.
            Ask(new PlainRequest(Constants.FlashSelect + profileNum.ToString(CultureInfo.InvariantCulture)), Constants.SectionReply + Constants.Accepted);
        }

        /// <summary>True for an accepted write; a rejected value is reported as DataValidated.</summary>
        private bool Written(string prefix, string reply)
        {
            // Exactly prefix plus Accepted is an accept; prefix plus Rejected followed by text is
            // a rejection, whose text goes out with DataValidated; anything else throws.
            if (reply == prefix + Constants.Accepted)
                return true;
            if (!reply.StartsWith(prefix + Constants.Rejected, StringComparison.Ordinal))
                throw new InvalidDataException("Unexpected reply to a write: " + reply);
            Raise(DataValidated, new DataValidatedEventArgs(reply.Substring(prefix.Length + Constants.Rejected.Length)));
            return false;
        }

        #endregion

        /// <summary>
        /// Binds a section name used in the read request to its parser and to the factory of its
        /// write request.
        /// </summary>
        private sealed class Section
        {
            public Section(string name, IProfileParser parser, Func<Profile, IRequestPacket> write)
            {
                Name = name;
                Parser = parser;
                Write = write;
            }

            public string Name { get; private set; }
            public IProfileParser Parser { get; private set; }
            public Func<Profile, IRequestPacket> Write { get; private set; }
        }
    }
}
