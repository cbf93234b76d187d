/*
 * End-to-end tests of the configurator against a simulated device reached through DeviceLink:
 * choosing the port, reading and saving profiles, IMEI, firmware, reset, global parameters, error
 * reports, and sending a file. Each test opens a DeviceLink and a main window, selects the link's
 * port through the panel's combo box, then clicks menu items and waits on the status label,
 * dialogs and message boxes. The device's recorded state (sections, parameters, received file) is
 * then checked. GpsSerialPort.Instance is a single object shared by all tests, so each test class
 * sets its read timeout in its constructor. A last test calls the IO profile parser directly.
 */
extern alias standin;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FM21XXConfigurator;
using FM21XXConfigurator.Common;
using FM21XXConfigurator.Configuration;
using FM21XXConfigurator.Protocol;
using FM21XXConfigurator.Protocol.Parsing;
using Xunit;

namespace Tests.Program
{
    public class DeviceTests
    {
        public DeviceTests()
        {
            // The constructor runs before every test, so each test starts with the same 2-second
            // read timeout on the shared port, even after a test changed it.
            GpsSerialPort.Instance.ReadTimeout = 2000;
        }

        /// <summary>
        /// Reads a private instance field of a form by reflection. If the field name does not
        /// exist, GetField returns null and the call fails with a NullReferenceException.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Picks the port in the panel's list with the arrow keys, as a user may.</summary>
        private static void ChoosePort(Ui ui, string portName)
        {
            // Each key press moves the selection by one: Down while the current index is below the
            // wanted one, otherwise Up.
            ComboBox ports = ui.Field<ProfileInfoPanelUserControl>("profileInfoPanelUserControl").PortComboBox;
            MethodInfo keyDown = typeof(ComboBox).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            ui.Do(() =>
            {
                ports.Focus();
                // The loop stops once the wanted port is selected, and never runs more times than
                // there are items. If the name is not in the list, IndexOf is -1, so only Up is
                // pressed until the count runs out.
                for (int keys = 0; keys < ports.Items.Count && !portName.Equals(ports.SelectedItem); keys++)
                    keyDown.Invoke(ports, new object[] { new KeyEventArgs(ports.SelectedIndex < ports.Items.IndexOf(portName) ? Keys.Down : Keys.Up) });
            });
        }

        private static string Status(Ui ui)
        {
            return ui.Do(() => ui.Field<InfoToolStripStatusLabel>("mainToolStripStatusLabel").Text);
        }

        private static Profile Shown(Ui ui)
        {
            // The profile the main form currently shows, taken from its private field.
            return ui.Field<Profile>("_profile");
        }

        [Fact]
        public void ReadsFlashZeroAndOneIntoThePagesFromThePortChosenInThePanel()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                Assert.Equal(link.PortName, GpsSerialPort.Instance.PortName);
                Assert.Equal(link.PortName, AppConfig.Instance.PortName);
                // Clicking the menu item starts reading profile 0 from the device.
                ui.Click("profile0ToolStripMenuItem");
                // The read runs in the background, while the window shows that it reads.
                Assert.True(ui.Do(() => GpsSerialPort.Instance.IsBusy));
                Assert.Equal("Reading profile from flash no. 0...", Status(ui));
                // Success needs both the profile data ("apn0" in the first Gsm row) and the final
                // status text, because the data can arrive before the status changes.
                ui.WaitUntil(() => "apn0".Equals(Shown(ui).Gsm.Rows[0]["Gsm"]) && Status(ui) == "Profile received.");
                ui.Click("profileNo1ToolStripMenuItem1");
                ui.WaitUntil(() => "apn1".Equals(Shown(ui).Gsm.Rows[0]["Gsm"]));
                // The simulated device's profile 1 has a send period of 120. Other tests rely on
                // this as the read-back value.
                Assert.Equal(120, ui.Do(() => Shown(ui).Operator.Rows[0]["SendPeriod"]));
                Assert.Equal(ProfileSourceType.Device, ui.Do(() => ui.Field<ProfileInfoPanelUserControl>("profileInfoPanelUserControl").Source));
                Assert.Equal(15, ui.Do(() => Shown(ui).IO.Rows.Count));
            }
        }

        [Fact]
        public void SaveToFlashWritesEverySectionAndReportsWhatTheDeviceDidNotStore()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                ui.Do(() =>
                {
                    // Edits the shown profile before sending: the first Gsm value and the Enable
                    // field of the third IO row.
                    Shown(ui).Gsm.Rows[0]["Gsm"] = "web";
                    ((Profile.IORow)Shown(ui).IO.Rows[2]).Enable = 1;
                });
                ui.Click("sendProfile1ToolStripButton");
                ui.WaitUntil(() => Status(ui) == "Profile saved to flash no. 1.");
                Assert.Equal("web", link.Device.Section(1, "Gsm"));
                // Each IO record has six fields, so the enabled third record starts with 1 at the
                // thirteenth field.
                Assert.StartsWith("0,0,0,0,0,10,0,0,0,0,0,10,1,0,0,0,0,10,", link.Device.Section(1, "IO"));
                Assert.Equal("60,,0,0,0,0,0,0,10", link.Device.Section(1, "Operator"));
                // The pause shows that no later report replaces the success status.
                System.Threading.Thread.Sleep(1000);
                Assert.Equal("Profile saved to flash no. 1.", Status(ui));

                // The device now stores values other than those sent. The read-back after the save
                // finds the difference and lists it as field[row]: value on the device / value
                // sent.
                link.Device.StoreAltered = true;
                ui.Click("saveProfile1ToFlashToolStripMenuItem");
                Assert.Contains("Gsm.Gsm[0]: web1 / web", ui.CloseMessageBox());
                System.Threading.Thread.Sleep(1000);
                Assert.Equal("Profile not saved to flash no. 1.", Status(ui));
                // Closing the report leaves no message window open.
                Assert.DoesNotContain("MessageBoxForm", ui.OpenWindows());
            }
        }

        [Fact]
        public void ARejectedValueShowsTheDevicesWords()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                // The device rejects writes to the Operator section, and the dialog shows the
                // device's own reason.
                link.Device.RejectWrites = "Operator";
                ui.Click("sendProfile1ToolStripButton");
                DataValidationForm form = ui.WaitForForm<DataValidationForm>();
                Assert.Equal("Operator: value out of range", ui.Do(() => form.TextBox.Text));
                // The read-back follows once it is closed.
                ui.Close(form);
                // Profile 1 on the device still has send period 120, while the program sent the
                // default 60, so the comparison lists that difference.
                Assert.Contains("Operator.SendPeriod[0]: 120 / 60", ui.CloseMessageBox());
                ui.WaitUntil(() => Status(ui) == "Profile not saved to flash no. 1.");
            }
        }

        [Fact]
        public void GetImeiShowsTheDevicesImei()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                ui.Click("getImeiToolStripButton");
                ImeiForm imei = ui.WaitForForm<ImeiForm>();
                Assert.Equal("356307042441013", ui.Do(() => imei.TextBox.Text));
                ui.Close(imei);
            }
        }

        [Fact]
        public void GetFirmwareVersionShowsTheDevicesVersion()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                ui.Click("getFirmwareToolStripButton");
                FirmwareForm firmware = ui.WaitForForm<FirmwareForm>();
                Assert.Equal("FM2100 01.02.03", ui.Do(() => firmware.TextBox.Text));
                ui.Close(firmware);
            }
        }

        [Fact]
        public void ResetDeviceResetsIt()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                ui.Click("resetDeviceToolStripMenuItem");
                Assert.Equal("Device reset done.", ui.CloseMessageBox());
                // The simulated device records that the reset command reached it.
                Assert.True(link.Device.Resets);
            }
        }

        [Fact]
        public void GetActualProfileShowsTheDevicesProfileNumber()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                // Calls the click handler by name rather than clicking a control.
                ui.Handle("getActualProfileToolStripMenuItem_Click");
                Assert.Equal("Actual profile = 1", ui.CloseMessageBox());
            }
        }

        [Fact]
        public void GlobalParametersOpenOnAMatchingCodeVersionAndAreWrittenToTheDevice()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                ui.Click("getGlobalParametersToolStripButton");
                GlobalParametersForm form = ui.WaitForForm<GlobalParametersForm>();
                // The PIN box shows the value read from the device.
                Assert.Equal("1234", ui.Do(() => Get<TextBox>(form, "pinTextBox").Text));
                ui.Do(() =>
                {
                    ((System.Data.DataSet)Get<BindingSource>(form, "paramsBindingSrc").DataSource).Tables[0].Rows[0]["SIM_PIN"] = "4321";
                    Get<Button>(form, "writetoFlashButton").PerformClick();
                });
                ui.WaitUntil(() => Get<ToolStripStatusLabel>(form, "infoToolStripStatusLabel").Text == "Parameters written.");
                // The device receives the parameters as one comma-separated line that includes the
                // new PIN 4321.
                Assert.Equal("0,4321,6000,600,1", link.Device.Parameters);
                ui.Press(Get<Button>(form, "closeButton"));
                ui.WaitUntil(() => form.IsDisposed || !form.Visible);
            }
        }

        /// <summary>The parameters dialog over the main window, as it opens after a read.</summary>
        private static GlobalParametersForm ParametersDialog(Ui ui, GlobalParameters parameters)
        {
            // Opens the dialog owned by the main window without reading from a device, so
            // parameter tests need no DeviceLink.
            ui.Post(() => new GlobalParametersForm(parameters).Show(ui.Form));
            return ui.WaitForForm<GlobalParametersForm>();
        }

        [Fact]
        public void AParametersFileValueOutOfRangeIsReplacedByItsDefaultAndSavedSo()
        {
            GlobalParameters parameters = GlobalParameters.Default;
            // 300000 is above the allowed range [0 - 259200] that the expected message names,
            // while the PIN 4321 is valid.
            parameters.Tables[0].Rows[0]["REC_REFR_TMO"] = 300000;
            parameters.Tables[0].Rows[0]["SIM_PIN"] = "4321";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            new GlobalParametersManipulator().WriteFile(parameters, file);
            using (Ui ui = new Ui())
            {
                // The dialog starts from the defaults, so the loaded file is the only source of
                // the PIN 4321.
                GlobalParametersForm form = ParametersDialog(ui, GlobalParameters.Default);
                ui.Press(Get<Button>(form, "loadFromFileButton"));
                ui.ChooseFile(file, "Load parameters from file ...");
                // The out-of-range value is reported once and replaced by its default, 6000. The
                // other values from the file, such as the PIN, are still loaded.
                Assert.Equal("[Record Refresh timeout] = 300000 is out of range [0 - 259200].\r\nValue will be set to default [6000].", ui.CloseMessageBox());
                ui.WaitUntil(() => Get<ToolStripStatusLabel>(form, "infoToolStripStatusLabel").Text == "Parameters loaded.");
                Assert.Equal(6000m, ui.Do(() => Get<NumericUpDown>(form, "RecRefreshTmoNumericUpDown").Value));
                Assert.Equal("4321", ui.Do(() => Get<TextBox>(form, "pinTextBox").Text));

                string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                ui.Press(Get<Button>(form, "saveToFileButton"));
                ui.ChooseFile(saved, "Save configuration to file ...");
                ui.WaitUntil(() => Get<ToolStripStatusLabel>(form, "infoToolStripStatusLabel").Text == "Parameters saved.");
                // The saved file holds the replaced default 6000, not the 300000 from the loaded
                // file.
                Assert.Equal(6000, new GlobalParametersManipulator().ReadFile(saved).Tables[0].Rows[0]["REC_REFR_TMO"]);
                ui.Close(form);
            }
        }

        [Fact]
        public void LoadDefaultsShowsTheDefaultParameters()
        {
            GlobalParameters parameters = GlobalParameters.Default;
            parameters.Tables[0].Rows[0]["SIM_PIN"] = "4321";
            using (Ui ui = new Ui())
            {
                GlobalParametersForm form = ParametersDialog(ui, parameters);
                ui.Press(Get<Button>(form, "loadDefaultsButton"));
                // Loading the defaults clears the PIN set in the passed parameters, since the
                // default PIN is empty.
                ui.WaitUntil(() => Get<TextBox>(form, "pinTextBox").Text == "");
                ui.Close(form);
            }
        }

        [Fact]
        public void AnotherCodeVersionIsWarnedOf()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                // A code version that does not match the program makes the parameters request end
                // in a warning instead of opening the dialog.
                link.Device.CodeVersion = "2.9.9.0";
                ui.Click("getGlobalParametersToolStripButton");
                Assert.Equal("The device's code version does not match this program.\r\nDevice code version: X.9.9.Y", ui.CloseMessageBox());
            }
        }

        [Fact]
        public void NoDeviceOrNoPortIsReportedAndNothingIsSaved()
        {
            // DeviceLink(false) opens a port on which no device answers.
            using (DeviceLink silent = new DeviceLink(false))
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, silent.PortName);
                ui.Click("getImeiToolStripButton");
                Assert.Equal("No device answered on port " + silent.PortName + ".", ui.CloseMessageBox());
                ui.Click("sendProfile1ToolStripButton");
                Assert.Equal("No device answered on port " + silent.PortName + ".", ui.CloseMessageBox());
                System.Threading.Thread.Sleep(1000);
                // After the failed send the status stays empty, so no save is reported.
                Assert.Equal("", Status(ui));

                // A port name that does not exist gives a different message from a port that opens
                // but stays silent.
                ui.Do(() => GpsSerialPort.Instance.PortName = "/dev/ttyUSB-none");
                ui.Click("getImeiToolStripButton");
                Assert.Equal("Port /dev/ttyUSB-none could not be opened.", ui.CloseMessageBox());
            }
        }

        [Fact]
        public void NoReplyInTimeAndAnUnreadableProfileAreReported()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ChoosePort(ui, link.PortName);
                // A muted device lets the write time out.
                link.Device.Mute = true;
                ui.Click("sendProfile1ToolStripButton");
                Assert.Equal("The device did not answer in time.", ui.CloseMessageBox());

                // What follows is an ordinary read, not the failed write's read-back.
                link.Device.Mute = false;
                link.Device.Garbled = true;
                // Marks the shown profile so the test can check that an unreadable reply does not
                // replace it.
                ui.Do(() => Shown(ui).Gsm.Rows[0]["Gsm"] = "mine");
                ui.Click("profile0ToolStripMenuItem");
                ui.WaitUntil(() => Status(ui) == "The device sent a profile that could not be read.");
                ui.WaitUntil(() => "mine".Equals(Shown(ui).Gsm.Rows[0]["Gsm"]));
            }
        }

        [Fact]
        public void IoReplyWithACommaAfterTheLastRecordIsRead()
        {
            Profile profile = new Profile();
            // The test adds an Operator row before parsing an IO reply.
            profile.Operator.Rows.Add(profile.Operator.NewRow());
            // Fifteen six-field records, each followed by a comma, so the reply ends with a comma
            // before the end token.
            string reply = "P:IO:" + string.Concat(Enumerable.Repeat("1,2,-3,4,0,10,", 15)) + Constants.ResponsePacketEndToken;
            bool parsed;
            Assert.True(new ProfileParserIO().Fill(reply, profile, out parsed));
            Assert.True(parsed);
            Assert.Equal(15, profile.IO.Rows.Count);
            Assert.Equal(-3, ((Profile.IORow)profile.IO.Rows[14]).HighLevel);
            // The last record stops after its fifth field and a comma, and still gives 15 rows.
            reply = "P:IO:" + string.Concat(Enumerable.Repeat("1,2,-3,4,0,10,", 14)) + "1,2,-3,4,0," + Constants.ResponsePacketEndToken;
            Assert.True(new ProfileParserIO().Fill(reply, profile, out parsed) && parsed);
            Assert.Equal(15, profile.IO.Rows.Count);
            // Only two fields: either Fill returns false or it reports the reply as not parsed.
            Assert.False(new ProfileParserIO().Fill("P:IO:1,2" + Constants.ResponsePacketEndToken, profile, out parsed) && parsed);
        }
    }
}

namespace Tests.Program
{
    public class FileTransmissionTests
    {
        /// <summary>
        /// Same shared 2-second timeout as DeviceTests, reset before each test.
        /// </summary>
        public FileTransmissionTests()
        {
            FM21XXConfigurator.Protocol.GpsSerialPort.Instance.ReadTimeout = 2000;
        }

        private static string Firmware()
        {
            // Writes 3000 bytes into a new temporary .cfw file. The fixed seed 7 gives the same
            // content every run.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".cfw");
            byte[] bytes = new byte[3000];
            new System.Random(7).NextBytes(bytes);
            System.IO.File.WriteAllBytes(file, bytes);
            return file;
        }

        private static FileTransmissionForm Send(Ui ui, string file)
        {
            // Clicks send, picks the file in the dialog with this title, and returns the transfer
            // window that then opens.
            ui.Click("sendFileToolStripButton");
            ui.ChooseFile(file, "Select file to transmit ...");
            return ui.WaitForForm<FileTransmissionForm>();
        }

        [Fact]
        public void TheSendFileButtonSendsTheFileWholeWithProgressToItsEnd()
        {
            using (DeviceLink link = new DeviceLink())
            using (Ui ui = new Ui())
            {
                ui.Do(() => FM21XXConfigurator.Protocol.GpsSerialPort.Instance.PortName = link.PortName);
                string file = Firmware();
                FileTransmissionForm form = Send(ui, file);
                // The close button becomes enabled once the transfer has ended.
                ui.WaitUntil(() => form.CloseButton.Enabled);
                Assert.Equal("Finished: 100%", ui.Do(() => form.StateLabel.Text));
                Assert.Equal(100, ui.Do(() => form.ProgressBar.Value));
                // The device's received bytes must equal the file exactly.
                Assert.Equal(System.IO.File.ReadAllBytes(file), link.Device.ReceivedFile);
                ui.Press(form.CloseButton);
                ui.WaitUntil(() => form.IsDisposed || !form.Visible);
            }
        }

        [Fact]
        public void WhileThePortIsBusyNothingIsSentAndTheWindowCloses()
        {
            using (DeviceLink silent = new DeviceLink(false))
            using (Ui ui = new Ui())
            {
                // A 5-second timeout keeps the IMEI request on the silent port pending while the
                // file send is tried.
                FM21XXConfigurator.Protocol.GpsSerialPort.Instance.ReadTimeout = 5000;
                ui.Do(() => FM21XXConfigurator.Protocol.GpsSerialPort.Instance.PortName = silent.PortName);
                ui.Click("getImeiToolStripButton");
                FileTransmissionForm form = Send(ui, Firmware());
                // While the IMEI request holds the port, the transfer does not start and the
                // window shows that the port is busy.
                Assert.Equal("The port is busy.", ui.Do(() => form.StateLabel.Text));
                ui.Close(form);
                Assert.False(ui.Do(() => form.Visible));
                // The pending IMEI request reports its failure only after the transfer window has
                // closed.
                Assert.Equal("No device answered on port " + silent.PortName + ".", ui.CloseMessageBox());
            }
        }

        [Fact]
        public void WithNoDeviceOnThePortTheTransferFails()
        {
            using (DeviceLink silent = new DeviceLink(false))
            using (Ui ui = new Ui())
            {
                ui.Do(() => FM21XXConfigurator.Protocol.GpsSerialPort.Instance.PortName = silent.PortName);
                System.Collections.Generic.List<FM21XXConfigurator.Protocol.TransmissionState> states = new System.Collections.Generic.List<FM21XXConfigurator.Protocol.TransmissionState>();
                // Collects every progress state so the test can check the last one.
                FM21XXConfigurator.Protocol.GpsSerialPort.Instance.FileTransmissionProgress += (s, e) => states.Add(e.UserState);
                FileTransmissionForm form = Send(ui, Firmware());
                // The main window says so too, over the transfer's window.
                Assert.Equal("No device answered on port " + silent.PortName + ".", ui.CloseMessageBox());
                ui.WaitUntil(() => form.CloseButton.Enabled);
                // The last reported state is Failed, and the silent device received nothing.
                Assert.Equal(FM21XXConfigurator.Protocol.TransmissionState.Failed, ui.Do(() => states.Last()));
                Assert.Null(silent.Device.ReceivedFile);
                ui.Close(form);
            }
        }
    }
}
