extern alias standin;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FM21XXConfigurator;
using Xunit;
using Device = standin::FM21XXConfigurator.DeviceStandIn.Device;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Program
{
    /// <summary>
    /// The device stand-in on one end of a socat pseudo-terminal pair; the program's end is linked
    /// as /dev/ttyUSB-fm..., where the serial port list finds it.
    /// </summary>
    public sealed class DeviceLink : IDisposable
    {
        private readonly Process _socat;
        private readonly FileStream _input;
        private readonly FileStream _output;
        private readonly string _deviceEnd;
        private readonly Thread _serve;

        public DeviceLink(bool serve = true)
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            PortName = "/dev/ttyUSB-fm" + id;
            _deviceEnd = Path.Combine(Path.GetTempPath(), "fm-device-" + id);
            _socat = Process.Start(new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", PortName, _deviceEnd)) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(PortName) && File.Exists(_deviceEnd)); i++)
                Thread.Sleep(50);
            Device = new Device();
            _input = new FileStream(_deviceEnd, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            _output = new FileStream(_deviceEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            if (serve)
            {
                _serve = new Thread(() => { try { Device.Serve(_input, _output); } catch (IOException) { } }) { IsBackground = true };
                _serve.Start();
            }
        }

        public string PortName { get; private set; }

        public Device Device { get; private set; }

        public void Dispose()
        {
            FM21XXConfigurator.Protocol.GpsSerialPort.Instance.Close();
            // Terminated, not killed, so that socat removes its links.
            Process.Start("kill", _socat.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)).WaitForExit();
            _socat.WaitForExit();
            // The stand-in's read ends with the pty; only then are its files closed, so that no read
            // reaches a file that takes over their descriptors.
            if (_serve != null)
                _serve.Join();
            _input.Dispose();
            _output.Dispose();
        }
    }

    /// <summary>
    /// The main window, driven as a user would. Every window of the test run lives on one UI thread,
    /// as in the program.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        private static Control marshal;
        private MainForm _form;

        /// <param name="waitShown">False when a message is expected before the window shows.</param>
        public Ui(bool waitShown = true)
        {
            if (marshal == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    marshal = new Control();
                    marshal.CreateControl();
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                // The window thread ends before the test domain unloads, so that no paint is aborted halfway.
                AppDomain.CurrentDomain.DomainUnload += (s, e) =>
                {
                    marshal.BeginInvoke(new MethodInvoker(Application.ExitThread));
                    thread.Join(10000);
                };
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            ManualResetEvent created = new ManualResetEvent(false);
            marshal.BeginInvoke(new MethodInvoker(() =>
            {
                _form = new MainForm();
                _form.HandleCreated += (s, e) => created.Set();
                _form.Shown += (s, e) => shown.Set();
                _form.Show();
            }));
            Assert.True((waitShown ? shown : created).WaitOne(30000), "main window shown");
        }

        public MainForm Form
        {
            get { return _form; }
        }

        public T Do<T>(Func<T> action)
        {
            return (T)marshal.Invoke(action);
        }

        public void Do(Action action)
        {
            marshal.Invoke(action);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        /// <summary>Clicks a menu item or button without waiting, as a dialog may open.</summary>
        public void Click(string itemField)
        {
            ToolStripItem item = Field<ToolStripItem>(itemField);
            marshal.BeginInvoke(new MethodInvoker(item.PerformClick));
        }

        /// <summary>Runs on the UI thread without waiting, as a dialog may open.</summary>
        public void Post(Action action)
        {
            marshal.BeginInvoke(new MethodInvoker(action));
        }

        /// <summary>Presses a button of any window without waiting, as a dialog may open.</summary>
        public void Press(Button button)
        {
            marshal.BeginInvoke(new MethodInvoker(button.PerformClick));
        }

        /// <summary>Calls a handler of the window (for items that are hidden) without waiting.</summary>
        public void Handle(string handler)
        {
            MethodInfo method = typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            marshal.BeginInvoke(new MethodInvoker(() => method.Invoke(_form, new object[] { this, EventArgs.Empty })));
        }

        public Form WaitForForm(Func<Form, bool> match)
        {
            for (int i = 0; i < 300; i++)
            {
                Form found = Do(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)));
                if (found != null)
                    return found;
                Thread.Sleep(50);
            }
            throw new TimeoutException("No such window appeared. " + OpenWindows());
        }

        /// <summary>The windows shown, with a message box's text, for a failure's message.</summary>
        public string OpenWindows()
        {
            return "Open: " + Do(() => string.Join("; ", Application.OpenForms.Cast<Form>().Where(f => f.Visible)
                .Select(f => f.GetType().Name + " " + (f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) == null ? f.Text
                    : (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)))));
        }

        public void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !Do(condition); i++)
                Thread.Sleep(50);
            Assert.True(Do(condition), "Condition not met. " + OpenWindows() + "; status: " + Do(() => Form.IsDisposed ? "" : ((ToolStripItem)typeof(MainForm).GetField("mainToolStripStatusLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).Text));
        }

        public T WaitForForm<T>() where T : Form
        {
            return (T)WaitForForm(f => f is T);
        }

        /// <summary>Waits for a message box, closes it and returns its text.</summary>
        public string CloseMessageBox()
        {
            Form box = WaitForForm(f => f.GetType().Name == "MessageBoxForm");
            string text = Do(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Button ok = Do(() => ((Button[])box.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))[0]);
            marshal.BeginInvoke(new MethodInvoker(ok.PerformClick));
            for (int i = 0; i < 200 && Do(() => box.Visible); i++)
                Thread.Sleep(50);
            return text;
        }

        public void Close(Form form)
        {
            marshal.BeginInvoke(new MethodInvoker(form.Close));
            for (int i = 0; i < 200 && Do(() => form.Visible); i++)
                Thread.Sleep(50);
        }

        /// <summary>
        /// Waits for the open or save file dialog, types the path in it and confirms; returns when the
        /// dialog closes or asks something (an existing file to be replaced).
        /// </summary>
        public void ChooseFile(string path, string title)
        {
            Form dialog = WaitForForm(f => f.GetType().Name == "DialogForm" && f.Text == title);
            Button confirm = Do(() =>
            {
                ComboBox name = All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                return All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
            });
            Press(confirm);
            for (int i = 0; i < 200 && Do(() => dialog.Visible && !Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "MessageBoxForm")); i++)
                Thread.Sleep(50);
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        public void Dispose()
        {
            // The port outlives the window: its handlers go with the window.
            foreach (FieldInfo handler in typeof(FM21XXConfigurator.Protocol.GpsSerialPort).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                handler.SetValue(FM21XXConfigurator.Protocol.GpsSerialPort.Instance, null);
            if (!Do(() => _form.IsDisposed))
                marshal.BeginInvoke(new MethodInvoker(_form.Close));
            // A window a failed test left open is closed too, so the test's own failure shows.
            for (int tries = 0; tries < 5 && !WaitClosed(); tries++)
            {
                foreach (Form open in Do(() => Application.OpenForms.Cast<Form>().Reverse().ToArray()))
                    marshal.BeginInvoke(new MethodInvoker(open.Close));
            }
            // So do the config controls, made on the window's thread.
            ((System.Collections.IDictionary)typeof(FM21XXConfigurator.Configuration.ConfigControlManager).GetField("_controls", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(FM21XXConfigurator.Configuration.ConfigControlManager.Instance)).Clear();
        }

        /// <summary>Waits for the window to close and its message loop to end.</summary>
        public bool WaitClosed()
        {
            for (int i = 0; i < 100 && !Do(() => _form.IsDisposed); i++)
                Thread.Sleep(50);
            return Do(() => _form.IsDisposed);
        }
    }
}
