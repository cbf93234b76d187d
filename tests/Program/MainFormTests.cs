/*
 * UI tests of the main configurator window without a device: the start state, switching pages and
 * editing, the check on event memory, saving and loading profile files, the default profile, and
 * keeping the window's size and place. Each test starts a window, works on it through menu clicks,
 * file dialogs and message boxes, and checks the profile held in the form's private _profile
 * field. Some tests write or delete the default profile file at Constants.DefaultProfilePath or
 * change the saved settings, so they touch state shared with the other tests.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FM21XXConfigurator;
using FM21XXConfigurator.Common;
using FM21XXConfigurator.Configuration;
using FM21XXConfigurator.Protocol;
using Xunit;

namespace Tests.Program
{
    public class MainFormTests
    {
        private static Profile ShownProfile(Ui ui)
        {
            return ui.Field<Profile>("_profile");
        }

        /// <summary>
        /// Returns a unique temporary .xml path; the file is written only when text is given.
        /// </summary>
        private static string TempFile(string text = null)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void StartsWithTitleVersionDefaultProfileAndPages()
        {
            using (Ui ui = new Ui())
            {
                Assert.Equal("FM21XX Configurator, Version 2.1.3.0", ui.Do(() => ui.Form.Text));
                ListBox navigation = ui.Field<ListBox>("navigationListBox");
                // The navigation list has six pages, and the first page's grid shows the default
                // send period of 60.
                Assert.Equal(6, ui.Do(() => navigation.Items.Count));
                Panel panel = ui.Field<Panel>("mainPanel");
                DataGridView grid = ui.Do(() => ((ProfileSectionControl)panel.Controls[0]).Grid);
                Assert.Equal(60, ui.Do(() => grid.Rows[0].Cells["SendPeriod"].Value));
                Assert.Equal(ProfileSourceType.File, ui.Do(() => ui.Field<ProfileInfoPanelUserControl>("profileInfoPanelUserControl").Source));
            }
        }

        [Fact]
        public void SwitchingPagesAndEditingAValueChangesTheProfile()
        {
            using (Ui ui = new Ui())
            {
                ListBox navigation = ui.Field<ListBox>("navigationListBox");
                Panel panel = ui.Field<Panel>("mainPanel");
                ui.Do(() => navigation.SelectedIndex = 1);
                GsmConfigControl gsm = ui.Do(() => (GsmConfigControl)panel.Controls[0]);
                ui.Do(() =>
                {
                    gsm.Grid.CurrentCell = gsm.Grid.Rows[0].Cells["Gsm"];
                    gsm.Grid.BeginEdit(true);
                    gsm.Grid.EditingControl.Text = "web.apn";
                    // Commits the edit in progress so that it reaches the profile's data.
                    ConfigControlManager.Instance.CommitData();
                });
                Assert.Equal("web.apn", ui.Do(() => ShownProfile(ui).Gsm.Rows[0]["Gsm"]));
            }
        }

        [Fact]
        public void EnablingAnIoEventChecksTheDevicesEventMemory()
        {
            using (Ui ui = new Ui())
            {
                ListBox navigation = ui.Field<ListBox>("navigationListBox");
                Panel panel = ui.Field<Panel>("mainPanel");
                ui.Do(() => navigation.SelectedIndex = 3);
                IOConfigControl io = ui.Do(() => (IOConfigControl)panel.Controls[0]);
                // Sets the Enable combo box of the given IO row. Setting SelectedIndex from code
                // does not raise SelectionChangeCommitted, so the handler that checks the event
                // memory is started by calling OnSelectionChangeCommitted by reflection.
                Action<int> enable = index => ui.Post(() =>
                {
                    io.Binding.Position = index;
                    io.EnableComboBox.SelectedIndex = 1;
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(io.EnableComboBox, new object[] { EventArgs.Empty });
                });
                enable(10);
                ui.WaitUntil(() => ((Profile.IORow)ShownProfile(ui).IO.Rows[10]).Enable == 1);
                // 33 reserved + 5 each for events 10 and 11 + 3 each for 4-6, 8 and 12 + 2 each for 0-2 = 64: full.
                ui.Do(() =>
                {
                    // These rows are enabled directly in the data, which bypasses the check, to
                    // fill the memory.
                    foreach (int i in new[] { 0, 1, 2, 4, 5, 6, 8, 11, 12 })
                        ((Profile.IORow)ShownProfile(ui).IO.Rows[i]).Enable = 1;
                });
                enable(3);
                Assert.Equal("Not enough space in the device's event memory for this event.", ui.CloseMessageBox());
                // The refused event is set back to disabled both in the profile and in the combo
                // box.
                ui.WaitUntil(() => ((Profile.IORow)ShownProfile(ui).IO.Rows[3]).Enable == 0);
                Assert.Equal(0, ui.Do(() => io.EnableComboBox.SelectedIndex));
            }
        }

        [Fact]
        public void SavedProfileLoadsBackTheSame()
        {
            string file = TempFile();
            using (Ui ui = new Ui())
            {
                ui.Do(() => ShownProfile(ui).Operator.Rows[0]["SendPeriod"] = 90);
                ui.Click("saveProfileToFileToolStripMenuItem");
                ui.ChooseFile(file, "Save profile to file");
                ui.WaitUntil(() => ui.Field<InfoToolStripStatusLabel>("mainToolStripStatusLabel").Text == "Profile saved.");
                ui.Do(() => ShownProfile(ui).Operator.Rows[0]["SendPeriod"] = 30);
                ui.Click("loadProfileFromFileToolStripButton");
                ui.ChooseFile(file, "Load profile from file");
                // Loading the file brings back the saved 90 over the later 30.
                ui.WaitUntil(() => (int)ShownProfile(ui).Operator.Rows[0]["SendPeriod"] == 90);
                Profile saved = ui.Do(() => ShownProfile(ui));
                using (ProfileReader reader = new ProfileReader())
                {
                    Assert.Equal(ProfileReaderResult.Success, reader.ReadFile(file));
                    string differences;
                    // Reads the file with a separate reader and compares it with the shown
                    // profile; the differences text is the assert message.
                    Assert.True(reader.Profile.Equals_ShowsError(saved, out differences), differences);
                }
                // A file that another program holds cannot be written, and the user is told so.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    ui.Click("saveProfileToFileToolStripMenuItem");
                    ui.ChooseFile(file, "Save profile to file");
                    // Two message boxes follow in turn: the first mentions that the file already
                    // exists, the second names the file that could not be written.
                    Assert.Contains("already exists", ui.CloseMessageBox());
                    Assert.Contains(file, ui.CloseMessageBox());
                }
            }
        }

        [Fact]
        public void AFileThatIsNotAProfileIsReportedAndThePreviousProfileKept()
        {
            string file = TempFile("<Settings><A>1</A></Settings>");
            using (Ui ui = new Ui())
            {
                ui.Do(() => ShownProfile(ui).Gsm.Rows[0]["Gsm"] = "kept");
                ui.Click("loadProfileFromFileToolStripMenuItem");
                ui.ChooseFile(file, "Load profile from file");
                Assert.Equal("File " + Path.GetFileName(file) + " is not a profile.", ui.CloseMessageBox());
                // A failed load leaves the earlier profile and its source unchanged.
                ui.WaitUntil(() => "kept".Equals(ShownProfile(ui).Gsm.Rows[0]["Gsm"]));
                Assert.Equal(ProfileSourceType.File, ui.Do(() => ui.Field<ProfileInfoPanelUserControl>("profileInfoPanelUserControl").Source));
                // A file that another program holds cannot be read: that is reported too.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    ui.Click("loadProfileFromFileToolStripMenuItem");
                    ui.ChooseFile(file, "Load profile from file");
                    Assert.Contains(file, ui.CloseMessageBox());
                }
                ui.WaitUntil(() => "kept".Equals(ShownProfile(ui).Gsm.Rows[0]["Gsm"]));
            }
        }

        [Fact]
        public void WithoutAProfileSavingSaysSo()
        {
            // An empty profile element at the default path makes the start report a profile file
            // that holds no profile.
            File.WriteAllText(Constants.DefaultProfilePath, "<Profile />");
            try
            {
                using (Ui ui = new Ui(false))
                {
                    Assert.Equal("File default.xml is a profile file but holds no profile.", ui.CloseMessageBox());
                    ui.Click("saveProfileToFileToolStripButton");
                    Assert.Equal("No profile is loaded.", ui.CloseMessageBox());
                }
            }
            finally
            {
                // The file is deleted even when an assert fails, so later starts do not find the
                // empty profile.
                File.Delete(Constants.DefaultProfilePath);
            }
        }

        [Fact]
        public void LoadDefaultProfileWritesTheDefaultFileWhenItIsMissing()
        {
            using (Ui ui = new Ui())
            {
                // Deleting the file after the start shows that loading the default profile writes
                // it again.
                File.Delete(Constants.DefaultProfilePath);
                ui.Do(() => ShownProfile(ui).Operator.Rows[0]["SendPeriod"] = 5);
                ui.Click("loadDefaultProfileToolStripMenuItem");
                ui.WaitUntil(() => (int)ShownProfile(ui).Operator.Rows[0]["SendPeriod"] == 60);
                Assert.True(File.Exists(Constants.DefaultProfilePath));
            }
        }

        [Fact]
        public void WindowSizeAndPlaceAreKeptForTheNextStartAndExitCloses()
        {
            using (Ui ui = new Ui())
            {
                ui.Do(() => ui.Form.Bounds = new Rectangle(40, 30, 700, 500));
                // The new width is in the settings as soon as the bounds change, before the
                // program exits.
                Assert.Equal(700, ui.Do(() => FM21XXConfigurator.Properties.Settings.Default.MainFormWidth));
                ui.Click("exitToolStripMenuItem");
                Assert.True(ui.WaitClosed());
            }
            // Reload reads the settings back, so the check sees what was kept for the next start.
            FM21XXConfigurator.Properties.Settings.Default.Reload();
            Assert.Equal(new Size(700, 500), new Size(FM21XXConfigurator.Properties.Settings.Default.MainFormWidth, FM21XXConfigurator.Properties.Settings.Default.MainFormHeight));
            using (Ui ui = new Ui())
            {
                // A new window opens with the kept place and size.
                Assert.Equal(new Rectangle(40, 30, 700, 500), ui.Do(() => ui.Form.Bounds));
            }
        }
    }
}
