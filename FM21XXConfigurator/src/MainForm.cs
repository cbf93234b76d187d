/*
 * Runs the configurator's main window. It keeps one working profile, shows it through config
 * controls picked in a navigation list, and moves it between files, a bundled default and the
 * device over the shared GpsSerialPort. Device commands disable the toolbar and menus, start a
 * port operation and return; the port's events report the outcome later, and their handlers
 * re-enable the UI, set the status strip and hand the profile back to the controls, marshalling to
 * the UI thread where needed. Reads and loads back up the current profile first, so a failed or
 * cancelled attempt can restore it. Saving to flash sets a flag so that the next received profile
 * is treated as a read-back and compared with what was sent.
 */
namespace FM21XXConfigurator
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Threading;
	using System.Windows.Forms;

	using FM21XXConfigurator.Common;
	using FM21XXConfigurator.Configuration;
	using FM21XXConfigurator.Protocol;
	using Jalterex.Logging;
	using Jalterex.Windows.Forms;

	/// <summary>
	/// The single main window: it owns the working profile and its backup copies, and it is the
	/// only subscriber to port events shown here. Every device command follows one pattern: it
	/// checks IsBusy, disables the UI, calls the port, and waits for the port event that re-enables
	/// the UI.
	/// </summary>
	public class MainForm : Form
	{
		private delegate void
			SetStatusStripTextInternalDelegate(
				string text);

		/// <summary>
		/// Lets Control.Invoke pass one argument to an anonymous method. The firmware and IMEI
		/// handlers use it, though their closures read the event arguments directly rather than the
		/// parameter.
		/// </summary>
		private delegate void
			SingleParamMethodInvoker(
				object parameter);

		#region Fields

		/// <summary>
		/// Designer component container; Dispose releases it only when called with disposing set to
		/// true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusStrip mainStatusStrip;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.ListBox navigationListBox;
		private System.Windows.Forms.ToolStripProgressBar mainToolStripProgressBar;
		private System.Windows.Forms.ToolStripDropDownButton readProfileToolStripDropDownButton;
		private System.Windows.Forms.ToolStripMenuItem profile0ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profile1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton loadProfileFromFileToolStripButton;
		private System.Windows.Forms.ToolStripButton saveProfileToFileToolStripButton;
		private FM21XXConfigurator.Configuration.ProfileInfoPanelUserControl profileInfoPanelUserControl;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem readProfileFromFlashToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profileNo0ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem profileNo1ToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadProfileFromFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveProfileToFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton getImeiToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem getIMEINumberToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton resetDeviceToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem resetDeviceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton actualProfileToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem getActualProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton getGlobalParametersToolStripButton;
		private System.Windows.Forms.ToolStripButton loadDefaultProfileToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem loadDefaultProfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton sendProfile1ToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem saveProfile1ToFlashToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton getFirmwareToolStripButton;
		private System.Windows.Forms.ToolStripButton sendFileToolStripButton;
		/// <summary>
		/// Status text and colours are written only through SetStatusStripText, which marshals to
		/// the UI thread. This keeps port handlers from touching the label from another thread.
		/// </summary>
		private InfoToolStripStatusLabel mainToolStripStatusLabel;

		/// <summary>
		/// Set in the constructor; Instance exposes it so dialogs and config controls can use this
		/// form as their owner.
		/// </summary>
		private static	MainForm		_instance;
		/// <summary>
		/// Version of the running assembly. It is set once in the constructor and later compared
		/// with the device code version before global parameters are read.
		/// </summary>
		private static	Version			softwareVersion = null;
		private			ILog			_log;
		/// <summary>
		/// Shared port singleton. Its IsBusy flag is the only guard against starting a second
		/// device operation while one is still running.
		/// </summary>
		private			GpsSerialPort	_port;
		/// <summary>
		/// Working profile shown by the info panel and config controls. Loads replace the object
		/// rather than editing it, and ReadProfile fills the object passed to it, so each completed
		/// operation must hand the current reference back through ConfigControlManager.SetProfile.
		/// </summary>
		private			Profile			_profile;

		/// <summary>
		/// Used to track the profile before writing to device.
		/// </summary>
		private			Profile			profileBeforeWrite;

		/// <summary>
		/// Used to track the profile after writing to device.
		/// </summary>
		private			Profile			profileAfterWrite;

		/// <summary>
		/// When communicating with device we need to get info from config controls.
		/// Thus we need to save profile changes before. It's called backup.
		/// Now when we cancel our backup (cancel changes) we restore our profile.
		/// </summary>
		private			Profile			_backup;

		/// <summary>
		/// Default profile.
		/// </summary>
		private			Profile			_default;

		/// <summary>
		/// Previous SelectedIndex of ListBox navigationListBox.
		/// We need this to check if SelectedIndex actually has changed
		/// because otherwise we can't go back to e.g 'Reports' from any other
		/// control. This is because Windows triggers event SelectedIndexChanged
		/// regardless of whether SelectedIndex is different from previous one.
		/// </summary>
		private			int		_prevNavigationListBoxIndex	= -1;
		
		/// <summary>
		/// Source shown before the last backup was taken. RestoreProfileBackup puts it back, so a
		/// failed read or load does not leave the panel showing the wrong source.
		/// </summary>
		private			ProfileSourceType	_prevSource;

		/// <summary>
		///	Set after sending a profile, so that the next received profile
		///	is handled as the verification of the written data.
		/// </summary>
		private			bool	waitProfileForCompare;

		#endregion

		#region Methods and Events

		/// <summary>
		/// Deconstructor.
		/// </summary>
		/// <param name="disposing">Disposing.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; the form's other state is not disposed
			// by this override.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialise components.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
			this.mainToolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.mainToolStripStatusLabel = new InfoToolStripStatusLabel();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.readProfileToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.profile0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profile1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendProfile1ToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.loadProfileFromFileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveProfileToFileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.loadDefaultProfileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.getImeiToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.resetDeviceToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.actualProfileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.getGlobalParametersToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.getFirmwareToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.sendFileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.navigationListBox = new System.Windows.Forms.ListBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadProfileFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveProfileToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadDefaultProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.readProfileFromFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileNo0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileNo1ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.saveProfile1ToFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.getIMEINumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resetDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.getActualProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileInfoPanelUserControl = new FM21XXConfigurator.Configuration.ProfileInfoPanelUserControl();
			this.mainStatusStrip.SuspendLayout();
			this.mainToolStrip.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainStatusStrip
			// 
			this.mainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainToolStripProgressBar,
            this.mainToolStripStatusLabel});
			this.mainStatusStrip.Location = new System.Drawing.Point(0, 431);
			this.mainStatusStrip.Name = "mainStatusStrip";
			this.mainStatusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.mainStatusStrip.Size = new System.Drawing.Size(868, 22);
			this.mainStatusStrip.TabIndex = 0;
			this.mainStatusStrip.Text = "statusStrip1";
			// 
			// mainToolStripProgressBar
			// 
			this.mainToolStripProgressBar.Enabled = false;
			this.mainToolStripProgressBar.MarqueeAnimationSpeed = 50;
			this.mainToolStripProgressBar.Name = "mainToolStripProgressBar";
			this.mainToolStripProgressBar.Size = new System.Drawing.Size(300, 16);
			// 
			// mainToolStripStatusLabel
			// 
			this.mainToolStripStatusLabel.Name = "mainToolStripStatusLabel";
			this.mainToolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readProfileToolStripDropDownButton,
            this.sendProfile1ToolStripButton,
            this.toolStripSeparator3,
            this.loadProfileFromFileToolStripButton,
            this.saveProfileToFileToolStripButton,
            this.loadDefaultProfileToolStripButton,
            this.toolStripSeparator1,
            this.getImeiToolStripButton,
            this.toolStripSeparator4,
            this.resetDeviceToolStripButton,
            this.toolStripSeparator5,
            this.actualProfileToolStripButton,
            this.toolStripSeparator6,
            this.getGlobalParametersToolStripButton,
            this.toolStripSeparator7,
            this.getFirmwareToolStripButton,
            this.sendFileToolStripButton});
			this.mainToolStrip.Location = new System.Drawing.Point(0, 24);
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.mainToolStrip.Size = new System.Drawing.Size(868, 25);
			this.mainToolStrip.TabIndex = 1;
			this.mainToolStrip.Text = "toolStrip1";
			// 
			// readProfileToolStripDropDownButton
			// 
			this.readProfileToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.readProfileToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.profile0ToolStripMenuItem,
            this.profile1ToolStripMenuItem});
			this.readProfileToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("readProfileToolStripDropDownButton.Image")));
			this.readProfileToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.readProfileToolStripDropDownButton.Name = "readProfileToolStripDropDownButton";
			this.readProfileToolStripDropDownButton.Size = new System.Drawing.Size(98, 22);
			this.readProfileToolStripDropDownButton.Text = "Read from Flash";
			// 
			// profile0ToolStripMenuItem
			// 
			this.profile0ToolStripMenuItem.Name = "profile0ToolStripMenuItem";
			this.profile0ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.profile0ToolStripMenuItem.Text = "Flash no. 0";
			this.profile0ToolStripMenuItem.Click += new System.EventHandler(this.profile0ToolStripMenuItem_Click);
			// 
			// profile1ToolStripMenuItem
			// 
			this.profile1ToolStripMenuItem.Name = "profile1ToolStripMenuItem";
			this.profile1ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.profile1ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.profile1ToolStripMenuItem.Text = "Flash no. 1";
			this.profile1ToolStripMenuItem.Click += new System.EventHandler(this.profile1ToolStripMenuItem_Click);
			// 
			// sendProfile1ToolStripButton
			// 
			this.sendProfile1ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.sendProfile1ToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("sendProfile1ToolStripButton.Image")));
			this.sendProfile1ToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.sendProfile1ToolStripButton.Name = "sendProfile1ToolStripButton";
			this.sendProfile1ToolStripButton.Size = new System.Drawing.Size(76, 22);
			this.sendProfile1ToolStripButton.Text = "Save to Flash";
			this.sendProfile1ToolStripButton.Click += new System.EventHandler(this.sendProfile1ToolStripButton_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// loadProfileFromFileToolStripButton
			// 
			this.loadProfileFromFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.loadProfileFromFileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("loadProfileFromFileToolStripButton.Image")));
			this.loadProfileFromFileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.loadProfileFromFileToolStripButton.Name = "loadProfileFromFileToolStripButton";
			this.loadProfileFromFileToolStripButton.Size = new System.Drawing.Size(90, 22);
			this.loadProfileFromFileToolStripButton.Text = "Load from File...";
			this.loadProfileFromFileToolStripButton.Click += new System.EventHandler(this.loadProfileFromFileToolStripButton_Click);
			// 
			// saveProfileToFileToolStripButton
			// 
			this.saveProfileToFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.saveProfileToFileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveProfileToFileToolStripButton.Image")));
			this.saveProfileToFileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveProfileToFileToolStripButton.Name = "saveProfileToFileToolStripButton";
			this.saveProfileToFileToolStripButton.Size = new System.Drawing.Size(79, 22);
			this.saveProfileToFileToolStripButton.Text = "Save to File...";
			this.saveProfileToFileToolStripButton.Click += new System.EventHandler(this.saveProfileToFileToolStripButton_Click);
			// 
			// loadDefaultProfileToolStripButton
			// 
			this.loadDefaultProfileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.loadDefaultProfileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("loadDefaultProfileToolStripButton.Image")));
			this.loadDefaultProfileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.loadDefaultProfileToolStripButton.Name = "loadDefaultProfileToolStripButton";
			this.loadDefaultProfileToolStripButton.Size = new System.Drawing.Size(105, 22);
			this.loadDefaultProfileToolStripButton.Text = "Load Default Profile";
			this.loadDefaultProfileToolStripButton.Click += new System.EventHandler(this.loadDefaultProfileToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// getImeiToolStripButton
			// 
			this.getImeiToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.getImeiToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("getImeiToolStripButton.Image")));
			this.getImeiToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.getImeiToolStripButton.Name = "getImeiToolStripButton";
			this.getImeiToolStripButton.Size = new System.Drawing.Size(53, 22);
			this.getImeiToolStripButton.Text = "Get IMEI";
			this.getImeiToolStripButton.Click += new System.EventHandler(this.getImeiToolStripButton_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// resetDeviceToolStripButton
			// 
			this.resetDeviceToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.resetDeviceToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("resetDeviceToolStripButton.Image")));
			this.resetDeviceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.resetDeviceToolStripButton.Name = "resetDeviceToolStripButton";
			this.resetDeviceToolStripButton.Size = new System.Drawing.Size(73, 22);
			this.resetDeviceToolStripButton.Text = "Reset device";
			this.resetDeviceToolStripButton.Click += new System.EventHandler(this.resetDeviceToolStripButton_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// actualProfileToolStripButton
			// 
			this.actualProfileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.actualProfileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("actualProfileToolStripButton.Image")));
			this.actualProfileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.actualProfileToolStripButton.Name = "actualProfileToolStripButton";
			this.actualProfileToolStripButton.Size = new System.Drawing.Size(93, 22);
			this.actualProfileToolStripButton.Text = "Get actual Profile";
			this.actualProfileToolStripButton.Visible = false;
			this.actualProfileToolStripButton.Click += new System.EventHandler(this.actualProfileToolStripButton_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator6.Visible = false;
			// 
			// getGlobalParametersToolStripButton
			// 
			this.getGlobalParametersToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.getGlobalParametersToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("getGlobalParametersToolStripButton.Image")));
			this.getGlobalParametersToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.getGlobalParametersToolStripButton.Name = "getGlobalParametersToolStripButton";
			this.getGlobalParametersToolStripButton.Size = new System.Drawing.Size(98, 22);
			this.getGlobalParametersToolStripButton.Text = "Global parameters";
			this.getGlobalParametersToolStripButton.Click += new System.EventHandler(this.getGlobalParametersToolStripButton_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// getFirmwareToolStripButton
			// 
			this.getFirmwareToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.getFirmwareToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("getFirmwareToolStripButton.Image")));
			this.getFirmwareToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.getFirmwareToolStripButton.Name = "getFirmwareToolStripButton";
			this.getFirmwareToolStripButton.Size = new System.Drawing.Size(111, 22);
			this.getFirmwareToolStripButton.Text = "Get firmware version";
			this.getFirmwareToolStripButton.Click += new System.EventHandler(this.getFirmwareToolStripButton_Click);
			// 
			// sendFileToolStripButton
			// 
			this.sendFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.sendFileToolStripButton.Name = "sendFileToolStripButton";
			this.sendFileToolStripButton.Size = new System.Drawing.Size(56, 22);
			this.sendFileToolStripButton.Text = "Send file";
			this.sendFileToolStripButton.Click += new System.EventHandler(this.sendFileToolStripButton_Click);
			// 
			// mainPanel
			// 
			this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainPanel.AutoScroll = true;
			this.mainPanel.Location = new System.Drawing.Point(145, 83);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(723, 345);
			this.mainPanel.TabIndex = 3;
			// 
			// navigationListBox
			// 
			this.navigationListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.navigationListBox.FormattingEnabled = true;
			this.navigationListBox.Location = new System.Drawing.Point(1, 83);
			this.navigationListBox.Name = "navigationListBox";
			this.navigationListBox.Size = new System.Drawing.Size(138, 342);
			this.navigationListBox.TabIndex = 4;
			this.navigationListBox.SelectedIndexChanged += new System.EventHandler(this.navigationListBox_SelectedIndexChanged);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.profileToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(868, 24);
			this.menuStrip1.TabIndex = 6;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadProfileFromFileToolStripMenuItem,
            this.saveProfileToFileToolStripMenuItem,
            this.loadDefaultProfileToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// loadProfileFromFileToolStripMenuItem
			// 
			this.loadProfileFromFileToolStripMenuItem.Name = "loadProfileFromFileToolStripMenuItem";
			this.loadProfileFromFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
			this.loadProfileFromFileToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.loadProfileFromFileToolStripMenuItem.Text = "&Load Profile from File...";
			this.loadProfileFromFileToolStripMenuItem.Click += new System.EventHandler(this.loadProfileFromFileToolStripMenuItem_Click);
			// 
			// saveProfileToFileToolStripMenuItem
			// 
			this.saveProfileToFileToolStripMenuItem.Name = "saveProfileToFileToolStripMenuItem";
			this.saveProfileToFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveProfileToFileToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.saveProfileToFileToolStripMenuItem.Text = "&Save Profile to File...";
			this.saveProfileToFileToolStripMenuItem.Click += new System.EventHandler(this.saveProfileToFileToolStripMenuItem_Click);
			// 
			// loadDefaultProfileToolStripMenuItem
			// 
			this.loadDefaultProfileToolStripMenuItem.Name = "loadDefaultProfileToolStripMenuItem";
			this.loadDefaultProfileToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.loadDefaultProfileToolStripMenuItem.Text = "Load &Default Profile";
			this.loadDefaultProfileToolStripMenuItem.Click += new System.EventHandler(this.loadDefaultProfileToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(231, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// profileToolStripMenuItem
			// 
			this.profileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readProfileFromFlashToolStripMenuItem,
            this.saveProfile1ToFlashToolStripMenuItem,
            this.getIMEINumberToolStripMenuItem,
            this.resetDeviceToolStripMenuItem,
            this.getActualProfileToolStripMenuItem});
			this.profileToolStripMenuItem.Name = "profileToolStripMenuItem";
			this.profileToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
			this.profileToolStripMenuItem.Text = "&Device";
			// 
			// readProfileFromFlashToolStripMenuItem
			// 
			this.readProfileFromFlashToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.profileNo0ToolStripMenuItem,
            this.profileNo1ToolStripMenuItem1});
			this.readProfileFromFlashToolStripMenuItem.Name = "readProfileFromFlashToolStripMenuItem";
			this.readProfileFromFlashToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.readProfileFromFlashToolStripMenuItem.Text = "Read Profile from Flash";
			// 
			// profileNo0ToolStripMenuItem
			// 
			this.profileNo0ToolStripMenuItem.Name = "profileNo0ToolStripMenuItem";
			this.profileNo0ToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
			this.profileNo0ToolStripMenuItem.Text = "Flash no. 0";
			this.profileNo0ToolStripMenuItem.Click += new System.EventHandler(this.profileNo0ToolStripMenuItem_Click);
			// 
			// profileNo1ToolStripMenuItem1
			// 
			this.profileNo1ToolStripMenuItem1.Name = "profileNo1ToolStripMenuItem1";
			this.profileNo1ToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.profileNo1ToolStripMenuItem1.Size = new System.Drawing.Size(157, 22);
			this.profileNo1ToolStripMenuItem1.Text = "Flash no. 1";
			this.profileNo1ToolStripMenuItem1.Click += new System.EventHandler(this.profileNo1ToolStripMenuItem1_Click);
			// 
			// saveProfile1ToFlashToolStripMenuItem
			// 
			this.saveProfile1ToFlashToolStripMenuItem.Name = "saveProfile1ToFlashToolStripMenuItem";
			this.saveProfile1ToFlashToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control)));
			this.saveProfile1ToFlashToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.saveProfile1ToFlashToolStripMenuItem.Text = "Save to Flash";
			this.saveProfile1ToFlashToolStripMenuItem.Click += new System.EventHandler(this.saveProfile1ToFlashToolStripMenuItem_Click);
			// 
			// getIMEINumberToolStripMenuItem
			// 
			this.getIMEINumberToolStripMenuItem.Name = "getIMEINumberToolStripMenuItem";
			this.getIMEINumberToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.getIMEINumberToolStripMenuItem.Text = "Get &IMEI number";
			this.getIMEINumberToolStripMenuItem.Click += new System.EventHandler(this.getIMEINumberToolStripMenuItem_Click);
			// 
			// resetDeviceToolStripMenuItem
			// 
			this.resetDeviceToolStripMenuItem.Name = "resetDeviceToolStripMenuItem";
			this.resetDeviceToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.resetDeviceToolStripMenuItem.Text = "Reset device";
			this.resetDeviceToolStripMenuItem.Click += new System.EventHandler(this.resetDeviceToolStripMenuItem_Click);
			// 
			// getActualProfileToolStripMenuItem
			// 
			this.getActualProfileToolStripMenuItem.Name = "getActualProfileToolStripMenuItem";
			this.getActualProfileToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.getActualProfileToolStripMenuItem.Text = "Get actual Profile";
			this.getActualProfileToolStripMenuItem.Visible = false;
			this.getActualProfileToolStripMenuItem.Click += new System.EventHandler(this.getActualProfileToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			// 
			// profileInfoPanelUserControl
			// 
			this.profileInfoPanelUserControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.profileInfoPanelUserControl.Location = new System.Drawing.Point(0, 49);
			this.profileInfoPanelUserControl.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.profileInfoPanelUserControl.Name = "profileInfoPanelUserControl";
			this.profileInfoPanelUserControl.Profile = null;
			this.profileInfoPanelUserControl.Size = new System.Drawing.Size(868, 30);
			this.profileInfoPanelUserControl.Source = FM21XXConfigurator.Configuration.ProfileSourceType.None;
			this.profileInfoPanelUserControl.TabIndex = 5;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(868, 453);
			this.Controls.Add(this.navigationListBox);
			this.Controls.Add(this.mainPanel);
			this.Controls.Add(this.profileInfoPanelUserControl);
			this.Controls.Add(this.mainToolStrip);
			this.Controls.Add(this.mainStatusStrip);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "FM22XX Configurator";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.mainStatusStrip.ResumeLayout(false);
			this.mainStatusStrip.PerformLayout();
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public MainForm()
		{
			// Set before anything else, so Instance already returns this form for the config
			// controls and dialogs created later in the constructor.
			_instance = this;

			// A logger named after the runtime type. Every debug message is wrapped in
			// IsDebugEnabled, so format arguments are not built when debug logging is off.
			this._log = LogManager.GetLogger(GetType());
			if (this._log.IsDebugEnabled) this._log.Debug("Creating MainForm.");

			// The saved size is read first: the layout in InitializeComponent raises Resize, which
			// stores the size the form takes there.
			Size savedSize = new Size(global::FM21XXConfigurator.Properties.Settings.Default.MainFormWidth,
							global::FM21XXConfigurator.Properties.Settings.Default.MainFormHeight);

			// Builds every control and wires the designer event handlers, including Resize and
			// LocationChanged, which write the current bounds back to settings.
			InitializeComponent();

			// Applied after the layout step so the stored size wins over the designer's 868×453
			// client size.
			Size = savedSize;

			// Taken as is from settings; the designer sets StartPosition to Manual, and that is
			// what makes Windows Forms honour this Location.
			Location = global::FM21XXConfigurator.Properties.Settings.Default.MainFormLocation;
			Rectangle workingArea = SystemInformation.WorkingArea;

            // Small screens open maximized. For example, a working area 1024 pixels wide gives
            // Maximized and one 1280 wide gives Normal; in the normal case the saved size and
            // location apply.
            this.WindowState = workingArea.Width <= 1024 ? FormWindowState.Maximized : FormWindowState.Normal;
            
			// Set form title
			softwareVersion = Assembly.GetExecutingAssembly().GetName().Version;
			// The branches below assign Text as a whole, so the final title is either the brand
			// title with the version or just "Version x.y.z.w".
			this.Text += string.Format(", Version {0}", softwareVersion.ToString());

			// Taken from brand resources; an empty or missing title falls back to the version-only
			// caption.
			string mainTitle = BrandResources.MainTitle;
			if (!string.IsNullOrEmpty(mainTitle))
			{
				this.Text = string.Format("{0}, Version {1}", mainTitle, softwareVersion);
			}
			else
			{
				this.Text = string.Format("Version {0}", softwareVersion);
			}

			// Initialization
			_profile = new Profile();
			// Every instance of the form shares this port, so its events and PortName are global
			// to the application.
			_port = GpsSerialPort.Instance;

			// These subscriptions are the only route by which device results reach the UI. Each
			// handler below re-enables the controls that the matching command disabled.
			_port.DeviceFound += new EventHandler<DeviceFoundEventArgs>(_port_DeviceFound);
			_port.ProfileReceived += new EventHandler<ProfileReceivedEventArgs>(_port_ProfileReceived);
			_port.ProfileSent += new EventHandler<ProfileSentEventArgs>(_port_ProfileSent);
			_port.ImeiReceived += new EventHandler<ImeiReceivedEventArgs>(_port_ImeiReceived);
			_port.DeviceReseted += new EventHandler<DeviceResetEventArgs>(_port_DeviceReseted);
			_port.ActualProfileReceived += new EventHandler<ActualProfileReceivedEventArgs>(_port_ActualProfileReceived);
			_port.FirmwareVersionReceived += new EventHandler<FirmwareVersionReceivedEventArgs>(_port_FirmwareVersionReceived);
			_port.CodeVersionReceived += new EventHandler<CodeVersionReceivedEventArgs>(_port_CodeVersionReceived);
			_port.ParametersReceived += new EventHandler<ParametersReceivedEventArgs>(_port_ParametersReceived);
			_port.DataValidated += new EventHandler<DataValidatedEventArgs>(_port_DataValidated);
			

			// Selecting a COM port in the info panel only changes the port name; no connection or
			// device search is started here.
			profileInfoPanelUserControl.COMPortSelected +=
				new EventHandler<ProfileInfoPanelUserControl.COMPortSelectedEventArgs>(profileInfoPanelUserControl_COMPortSelected);

			// Error and Timeout end an operation early, so their handlers must also restore the
			// UI. Otherwise the toolbar would stay disabled.
			_port.Error += new EventHandler<GpsSerialPortErrorEventArgs>(_port_Error);
			_port.Timeout += new EventHandler(_port_Timeout);

			// DisplayMember and ValueMember are set before DataSource, so binding uses them at
			// once and SelectedValue returns the QualifiedTypeName string that SwitchConfigControl
			// needs.
			navigationListBox.DisplayMember = "FriendlyName";
			navigationListBox.ValueMember = "QualifiedTypeName";
			// Binding a non-empty list selects its first item, so SelectedValue is set before the
			// call below. That call needs at least one supported control, because it calls
			// ToString on SelectedValue.
			navigationListBox.DataSource = ConfigControlManager.SupportedControls;

			// Shows the first config control before any profile is loaded; MainForm_Load then
			// supplies the default profile.
			SwitchConfigControl();

			if (this._log.IsDebugEnabled) this._log.Debug("MainForm created.");
		}

		/// <summary>
		/// Firmware version received.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_FirmwareVersionReceived(object sender, FirmwareVersionReceivedEventArgs e)
		{
			// Re-enables the UI, then shows the version in a modal dialog, using "(none)" when the
			// device returned null or an empty string.
			SingleParamMethodInvoker invoker = delegate(object parameter)
			{
				InvokeAfterSerialPortAction();

				using (FirmwareForm form = new FirmwareForm(string.IsNullOrEmpty(e.FirmwareVersion) ? "(none)" : e.FirmwareVersion))
				{
					form.ShowDialog(this);
				}
			};

			// Control.Invoke blocks until the delegate finishes, so the raising thread waits until
			// the user closes the dialog.
			if (InvokeRequired)
			{
				Invoke(invoker, e.FirmwareVersion);
			}
			else
			{
				invoker.Invoke(e.FirmwareVersion);
			}
		}

		/// <summary>
		/// Data Validated flags presents.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_DataValidated(object sender, DataValidatedEventArgs e)
		{
			// Shows the validation flags as text, using the event arguments' ToString. Unlike the
			// other handlers it does not re-enable the controls.
			MethodInvoker invoker = delegate
			{
				using (DataValidationForm form = new DataValidationForm(e.ToString()))
				{
					form.ShowDialog(this);
				}
			};

			// Marshalled synchronously when raised off the UI thread, so the event's thread waits
			// for the modal dialog to close.
			if (InvokeRequired)
			{
				Invoke(invoker);
			}
			else
			{
				invoker.Invoke();
			}
		}

		/// <summary>
		/// COM port is selected in corresponginding control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event args.</param>
		void profileInfoPanelUserControl_COMPortSelected(object sender, ProfileInfoPanelUserControl.COMPortSelectedEventArgs e)
		{
			// Takes effect for the next port operation; it is not blocked while IsBusy is set,
			// though the info panel's selector is disabled during port work.
			_port.PortName = e.PortName;
		}

		/// <summary>
		/// Instance of MainForm.
		/// For the control that is displayed on MainPanel. 
		/// </summary>
		public static MainForm Instance
		{
			// Null until the constructor has run.
			get { return _instance; }
		}

		/// <summary>
		/// Invokes the method BeforeSerialPortAction.
		/// </summary>
		private void InvokeBeforeSerialPortAction()
		{
			// Callers on thread-pool threads, such as the verification timer, need this wrapper;
			// UI click handlers may call BeforeSerialPortAction directly.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(BeforeSerialPortAction));
			}
			else
			{
				BeforeSerialPortAction();
			}
		}

		/// <summary>
		/// Invokes the method AfterSerialPortAction.
		/// </summary>
		private void InvokeAfterSerialPortAction()
		{
			// Called from port event handlers, which may run on another thread. It waits for the
			// UI thread to apply the change before returning.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(AfterSerialPortAction));
			}
			else
			{
				AfterSerialPortAction();
			}
		}


		/// <summary>
		/// Ui control states before serial port action.
		/// </summary>
		private void BeforeSerialPortAction()
		{
			// Disables each command that could start another port operation or replace the profile
			// mid-operation. The firmware-version and send-file buttons are in neither this list
			// nor AfterSerialPortAction, so they stay enabled throughout.
			readProfileToolStripDropDownButton.Enabled = false;
			sendProfile1ToolStripButton.Enabled = false;
			loadProfileFromFileToolStripButton.Enabled = false;
			loadDefaultProfileToolStripButton.Enabled = false;
			saveProfileToFileToolStripButton.Enabled = false;
			getImeiToolStripButton.Enabled = false;
			resetDeviceToolStripButton.Enabled = false;
			actualProfileToolStripButton.Enabled = false;
			getGlobalParametersToolStripButton.Enabled = false;
			profileInfoPanelUserControl.ComPortSelectEnabled = false;

			loadProfileFromFileToolStripMenuItem.Enabled = false;
			saveProfileToFileToolStripMenuItem.Enabled = false;
			loadDefaultProfileToolStripMenuItem.Enabled = false;
			readProfileFromFlashToolStripMenuItem.Enabled = false;
			saveProfile1ToFlashToolStripMenuItem.Enabled = false;
			getIMEINumberToolStripMenuItem.Enabled = false;
			resetDeviceToolStripMenuItem.Enabled = false;
			getActualProfileToolStripMenuItem.Enabled = false;

			// A marquee style shows that an operation is running without giving progress;
			// AfterSerialPortAction switches back to Continuous.
			this.mainToolStripProgressBar.Style = ProgressBarStyle.Marquee;
		}


		/// <summary>
		/// Ui control states after serial port action.
		/// </summary>
		private void AfterSerialPortAction()
		{
			// Mirrors BeforeSerialPortAction item for item, so a control added to one list must
			// also be added to the other, or it stays disabled for good.
			readProfileToolStripDropDownButton.Enabled = true;
			sendProfile1ToolStripButton.Enabled = true;
			loadProfileFromFileToolStripButton.Enabled = true;
			loadDefaultProfileToolStripButton.Enabled = true;
			saveProfileToFileToolStripButton.Enabled = true;
			getImeiToolStripButton.Enabled = true;
			resetDeviceToolStripButton.Enabled = true;
			actualProfileToolStripButton.Enabled = true;
			getGlobalParametersToolStripButton.Enabled = true;
			profileInfoPanelUserControl.ComPortSelectEnabled = true;

			loadProfileFromFileToolStripMenuItem.Enabled = true;
			saveProfileToFileToolStripMenuItem.Enabled = true;
			loadDefaultProfileToolStripMenuItem.Enabled = true;
			readProfileFromFlashToolStripMenuItem.Enabled = true;
			saveProfile1ToFlashToolStripMenuItem.Enabled = true;
			getIMEINumberToolStripMenuItem.Enabled = true;
			resetDeviceToolStripMenuItem.Enabled = true;
			getActualProfileToolStripMenuItem.Enabled = true;

			this.mainToolStripProgressBar.Style = ProgressBarStyle.Continuous;
		}


		/// <summary>
		/// Sets text of StatusStrip.
		/// </summary>
		/// <param name="text">Text that will be set.</param>
		/// <param name="bgColor">Background color of the status label.</param>
		/// <param name="foreColor">Text color of the status label.</param>
		private void SetStatusStripText(string text, Color bgColor, Color foreColor)
		{
			// The closure captures text and both colours, so the values are applied together on
			// the UI thread whichever thread called.
			MethodInvoker mi = delegate
			{
				mainToolStripStatusLabel.Text = text;
				mainToolStripStatusLabel.BackColor = bgColor;
				mainToolStripStatusLabel.ForeColor = foreColor;
			};

			if (InvokeRequired)
			{
				// Synchronous, so a status set just before a port call is visible before that call
				// starts.
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}


		/// <summary>
		/// Reads profile from Flash.
		/// Can be thread-unsafe if changed to use class member variables.
		/// </summary>
		/// <param name="profileNum">Number of the profile.</param>
		private void ReadProfileInternal(int profileNum)
		{
            if (_log.IsDebugEnabled) this._log.DebugFormat("ReadProfileInternal(). _port.IsBusy = {0}", _port.IsBusy);

            // When the port is busy the request is dropped without a message; the disabled UI
            // normally stops this from happening.
            if (!_port.IsBusy)
			{
                if (_log.IsDebugEnabled) this._log.DebugFormat("ReadProfileInternal(). Profile no.: {0}", profileNum);
				
                // Disables the UI first, so no second command can start while the profile is
                // backed up and cleared.
                InvokeBeforeSerialPortAction();

                // Commits pending control edits and copies the profile. A failed read then
                // restores these edits via RestoreProfileBackup in _port_ProfileReceived.
                BackUpProfile();
				// The message is formatted with the flash slot, so reading slot 1 puts 1 into
				// ReadingProfileStatusMsg.
				SetStatusStripText(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ReadingProfileStatusMsg, profileNum),
								   Color.White, Color.Black);

				// Detaches the profile from the panel and controls, so they do not show or edit it
				// while the port fills it in the background.
				profileInfoPanelUserControl.Profile = null;
				profileInfoPanelUserControl.Source = ProfileSourceType.None;
				ConfigControlManager.Instance.DropProfile();

                if (this._log.IsDebugEnabled) this._log.DebugFormat("Calling ReadProfile(). Profile no.: {0}", profileNum);
				
                // Read the profile
				_port.ReadProfile(profileNum, _profile);
			}
		}

		/// <summary>
		/// Sends profile to Flash.
		/// Can be thread-unsafe if changed to use class member variables.
		/// </summary>
		/// <param name="profileNum">Number of the profile.</param>
		private void SendProfileInternal(int profileNum)
		{
			this.Focus();

            if (this._log.IsDebugEnabled) this._log.DebugFormat("SendProfileInternal(). _port.IsBusy={0}", _port.IsBusy);
            if (!_port.IsBusy)
			{
				// Nothing is sent for an empty profile; the user sees the ProfileNotLoaded error
				// instead.
				if (_profile.HasData)
				{
                    if (this._log.IsDebugEnabled) this._log.DebugFormat("SendProfileInternal(). Profile no.: {0}", profileNum);

					InvokeBeforeSerialPortAction();

					SetStatusStripText(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SavingProfileToFlashStatusMsg, profileNum),
									   Color.White, Color.Black);

					// Control edits go into the profile before it is collected, so the data sent
					// matches what is on screen.
					ConfigControlManager.Instance.CommitData();
					// After this call the code copies the profile into profileBeforeWrite, sends
					// it, sets waitProfileForCompare, sleeps 250 ms on the calling thread, copies
					// it again into profileAfterWrite, and makes profileBeforeWrite the working
					// profile. The later read-back fills that object, and _port_ProfileReceived
					// compares it with profileAfterWrite.
					_profile = ConfigControlManager.Instance.GetProfile();

					// save device to compare received profile (after sending)

					profileBeforeWrite = (Profile)_profile.Copy();

					// Send the profile
                    _port.SendProfile(profileNum, _profile);
					// Set flag to validate profile received after send
					waitProfileForCompare = true;
					// and let the device to store it at less for a while
					System.Threading.Thread.Sleep(250);

					// save device to compare received profile (after sending)
					profileAfterWrite = (Profile)_profile.Copy();
					// and restore the original
					_profile = profileBeforeWrite;
				}
				else
				{
					// Shown with this form as owner, so the dialog is modal to the main window.
					RtlAwareMessageBox.Show(this,
											Properties.Resources.ProfileNotLoaded,
											Properties.Resources.NoData,
											MessageBoxButtons.OK,
											MessageBoxIcon.Error);
				}
			}
		}


		/// <summary>
		/// Reads IMEI.
		/// </summary>
		private void GetImeiInternal()
		{
            // Runs on the UI thread from click handlers, so BeforeSerialPortAction is called
            // without marshalling; _port_ImeiReceived re-enables the UI.
            if (!_port.IsBusy)
			{
				BeforeSerialPortAction();

                _port.GetImei();
			}
		}

		/// <summary>
		/// Shows the config control selected in navigationListBox on mainPanel.
		/// </summary>
		private void SwitchConfigControl()
		{
			// Clearing removes the control from the panel without disposing it, so
			// ConfigControlManager can hand the same instance back on a later switch.
			mainPanel.Controls.Clear();

			// The value is the config control's qualified type name, which works as the lookup key
			// in ConfigControlManager.
			string typeName = navigationListBox.SelectedValue.ToString();
			Control control = ConfigControlManager.Instance.GetControl(typeName);

			// An unknown type name leaves the panel empty and does not throw.
			if (control != null)
			{
				mainPanel.Controls.Add(control);
				// Dock is set after the control is added, so it fills the scrollable panel.
				control.Dock = DockStyle.Fill;
			}
		}

		#region Load/Save Profile

		/// <summary>
		/// Loads profile from file.
		/// </summary>
		private void LoadProfileFromFile()
		{
            if (_log.IsDebugEnabled) this._log.DebugFormat("LoadProfileFromFile().");

			// Backs up before any change, so every branch below can return to the profile that was
			// loaded before the dialog opened.
			BackUpProfile();

			profileInfoPanelUserControl.Profile = null;
			// Profile is used as a DataSet here: RejectChanges undoes edits not yet accepted in
			// the current object, while the backup copied above still holds them.
			ConfigControlManager.Instance.DropProfile();
			_profile.RejectChanges();

			using (FileDialog fileDialog = new OpenFileDialog())
			{
				// The dialog refuses a path that does not exist, so ProfileReader is given
				// existing files only.
				fileDialog.CheckFileExists = true;
				fileDialog.Filter = Properties.Resources.ProfileFileFilter;
				fileDialog.Title = Properties.Resources.LoadProfileFromFileTitle;
				fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				// Owned by Instance, which is this form once construction has finished.
				if (fileDialog.ShowDialog(MainForm.Instance) == DialogResult.OK)
				{
					if (this._log.IsDebugEnabled) this._log.DebugFormat("LoadProfileFromFile(). File: {0}", fileDialog.FileName);

					try
					{
						using (ProfileReader profileReader = new ProfileReader())
						{
							ProfileReaderResult readResult = profileReader.ReadFile(fileDialog.FileName);
							// Used only in messages; the full path is the one that gets read.
							string fileName = Path.GetFileName(fileDialog.FileName);

							switch (readResult)
							{
								case ProfileReaderResult.Success:
									// Copied so the working profile does not depend on the reader,
									// which is disposed at the end of the using block.
									_profile = (Profile)profileReader.Profile.Copy();
									// The first GPS entry is switched on whatever the file
									// contains, so the saved value of that flag is never what gets
									// shown.
									_profile.Gps[0].Enable = true;
									profileInfoPanelUserControl.Source = ProfileSourceType.File;
									SetStatusStripText(Properties.Resources.ProfileLoaded, Color.LightGreen, Color.Black);
									break;

								// A file that cannot be recognised keeps the previous profile and
								// source; the message names only the file, not its folder.
								case ProfileReaderResult.InvalidFile:
									string fileNotRecognized = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotRecognized, fileName);
									RtlAwareMessageBox.Show(this, fileNotRecognized, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									RestoreProfileBackup();
									break;

								// A well-formed file with no profile data is treated like an
								// invalid one: the user is warned and the backup is restored.
								case ProfileReaderResult.ValidWithoutData:
									string fileValidButNoData = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileValidButNoData, fileName);
									RtlAwareMessageBox.Show(this, fileValidButNoData, Properties.Resources.NoData, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									RestoreProfileBackup();
									break;
							}
						}

						// UI controls read from _profile - need to reread after loading Profile from file.
						RefreshAllGUI();
					}
					catch (Exception ex)
					{
						// A file that cannot be read is reported, and the profile before it is kept.
						this._log.ErrorFormat("LoadProfileFromFile(). {0}", ex);
						// Any read or copy exception ends here with a warning and a restore, so a
						// bad file cannot leave the controls detached.
						RtlAwareMessageBox.Show(this, ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						RestoreProfileBackup();
					}
				}
				else // dialog cancelled
				{
					// Cancelling restores the backup too, because the profile was detached and its
					// edits rejected before the dialog opened.
					RestoreProfileBackup();
				}
			}// end-using
		
			// Runs on every path, successful or not. It reattaches the resulting profile, which is
			// new or restored, undoing the DropProfile above.
			profileInfoPanelUserControl.Profile = _profile;
			ConfigControlManager.Instance.SetProfile(_profile);
		}

		/// <summary>
		/// Loads default profile from file.
		/// </summary>
		private void LoadDefaultProfile()
		{
			if (_log.IsDebugEnabled) _log.DebugFormat("LoadDefaultProfile()");

			// The same backup, detach and reattach sequence as LoadProfileFromFile, so a broken
			// default file leaves the current profile in place.
			BackUpProfile();

			profileInfoPanelUserControl.Profile = null;
			ConfigControlManager.Instance.DropProfile();
			_profile.RejectChanges();

			try
			{
				using (ProfileReader profileReader = new ProfileReader())
				{
					// Write default profile if file was removed or didn't exist
					if (!File.Exists(Constants.DefaultProfilePath))
					{
						// When the file is missing, the embedded default_config bytes are written
						// to DefaultProfilePath before reading, so the first run always has a
						// file.
						File.WriteAllBytes(Constants.DefaultProfilePath, Properties.Resources.default_config);
					}

					// The file is read on every call, but after the first success its result only
					// selects the branch below; the data itself comes from the cache.
					ProfileReaderResult readResult = profileReader.ReadFile(Constants.DefaultProfilePath);

					switch (readResult)
					{
						case ProfileReaderResult.Success:
							// The first successful load fills _default. Later calls copy that
							// cache, so edits to the file after that first load do not show until
							// restart.
							if (_default == null)
							{
								_profile = (Profile)profileReader.Profile.Copy();
								_profile.Gps[0].Enable = true;
								// Cached after the GPS flag is set, so every later copy already
								// has the first GPS entry enabled.
								_default = (Profile)_profile.Copy();
							}
							else
							{
								_profile = (Profile)_default.Copy();
							}
							
							// The default is marked as coming from a file, the same as a profile
							// chosen by the user.
							profileInfoPanelUserControl.Source = ProfileSourceType.File;
							SetStatusStripText(Properties.Resources.ProfileLoaded, Color.LightGreen, Color.Black);
							break;

						case ProfileReaderResult.InvalidFile:
							// Messages here name "default.xml" literally, whatever
							// DefaultProfilePath holds.
							string fileNotRecognized = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotRecognized, "default.xml");
							RtlAwareMessageBox.Show(this, fileNotRecognized, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							RestoreProfileBackup();
							break;

						case ProfileReaderResult.ValidWithoutData:
							string fileValidButNoData = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileValidButNoData, "default.xml");
							RtlAwareMessageBox.Show(this, fileValidButNoData, Properties.Resources.NoData, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							RestoreProfileBackup();
							break;
					}
				}

				RefreshAllGUI();
			}
			catch (Exception ex)
			{
				_log.ErrorFormat("LoadDefaultProfile(). {0}", ex);

				// Only an ArgumentException gets the FileNotFound message; any other exception is
				// logged and restored without telling the user.
				if (ex is ArgumentException)
				{
					string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileNotFound, "default.xml");
					RtlAwareMessageBox.Show(this, message, Properties.Resources.NoData, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				RestoreProfileBackup();
			}

			// Hands the resulting profile, new or restored, back to the panel and controls on
			// every path.
			profileInfoPanelUserControl.Profile = _profile;
			ConfigControlManager.Instance.SetProfile(_profile);
		}

		/// <summary>
		/// Saves profile to file.
		/// </summary>
		private void SaveProfileToFile()
		{
            if (_log.IsDebugEnabled) this._log.DebugFormat("SaveProfileToFile().");

            // An empty profile is never written; the user gets the same ProfileNotLoaded error as
            // when sending to flash.
            if (_profile.HasData)
			{
				
				using (FileDialog fileDialog = new SaveFileDialog())
				{
					fileDialog.Title = Properties.Resources.SaveProfileToFileTitle;
					fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					fileDialog.Filter = Properties.Resources.ProfileFileFilter;
					if (fileDialog.ShowDialog(this) == DialogResult.OK)
					{
                        if (this._log.IsDebugEnabled) this._log.DebugFormat("SaveProfileToFile(). File: {0}", fileDialog.FileName);

						try
						{
							// Commits only after the user confirms a path, so cancelling leaves
							// pending control edits uncommitted.
							ConfigControlManager.Instance.CommitData();
							// IgnoreSchema writes the data rows without an inline XML schema; this
							// is the format LoadProfileFromFile reads back through ProfileReader.
							_profile.WriteXml(fileDialog.FileName, XmlWriteMode.IgnoreSchema);
							SetStatusStripText(Properties.Resources.ProfileSaved, Color.LightGreen, Color.Black);
						}
						catch (Exception ex)
						{
							// A failure is reported; the status strip keeps its previous text.
							this._log.ErrorFormat("SaveProfileToFile(). {0}", ex);
							RtlAwareMessageBox.Show(this, ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}// end-if ok
				}//end-using
			}
			else
			{
				RtlAwareMessageBox.Show(this,
										Properties.Resources.ProfileNotLoaded,
										Properties.Resources.NoData,
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
			}
		}

		#endregion
		#region Utils

		/// <summary>
		/// We need backup of profile, which is _profile, so when ReadProfileXXXX()
		/// we create copy of _profile and keep it in _backup.
		/// So if exception is caught while reading profile from Flash,
		/// we restore _profile to state before exception.
		/// </summary>
		private void BackUpProfile()
		{
			// Commits control edits first, so the backup holds what the user sees, not the last
			// committed state.
			ConfigControlManager.Instance.CommitData();
			// Cleared before copying, so an empty or null profile leaves no backup, and a later
			// restore keeps whatever profile is current.
			_backup = null;
			if (_profile != null && _profile.HasData)
			{
                if (this._log.IsDebugEnabled) this._log.DebugFormat("BackUpProfile().");

                // A separate copy, so later changes to _profile, such as a read filling it, do not
                // reach the backup.
                _backup = (Profile)_profile.Copy();
			}

			// Recorded whether a profile copy was made or not, so a restore always brings back the
			// previous source label.
			_prevSource = profileInfoPanelUserControl.Source;
		}

		/// <summary>
		/// Restores backup of profile, which is _profile, after cancelling
		/// loading profile from file. (Not after exception).
		/// </summary>
		private void RestoreProfileBackup()
		{
			// Without a backup that has data, the current profile object stays as it is and only
			// the source is restored.
			if (_backup != null && _backup.HasData)
			{
				// Copied again, so the backup stays unchanged and can be restored more than once.
				_profile = (Profile)_backup.Copy();
			}

			MethodInvoker mi = delegate
								{
                                    if (_log.IsDebugEnabled) this._log.DebugFormat("RestoringProfileBackup()");

                                    profileInfoPanelUserControl.Source = _prevSource;
								};

			// Called from port event handlers as well as UI code, so the panel update is
			// marshalled.
			if (InvokeRequired)
			{
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}

		#endregion

		#region Menu/Control Events

		/// <summary>
		/// Switches config control if SelectedIndex of ListBox navigatoinListBox is changed.
		/// </summary>
		private void navigationListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Programmatic changes pass through here too. RefreshAllGUI depends on each real index
			// change rebuilding the shown control.
			if (_prevNavigationListBoxIndex != navigationListBox.SelectedIndex)
			{
				_prevNavigationListBoxIndex = navigationListBox.SelectedIndex;
				SwitchConfigControl();
			}
		}

		private void profile0ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Fixed slot numbers map menu items to flash slots; only 0 and 1 are wired to items in
			// this form's designer code.
			ReadProfileInternal(0);
		}

		private void profile1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(1);
		}

		private void profile2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(2);
		}

		private void profile3ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(3);
		}

		private void profile4ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(4);
		}

		private void profile1ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			SendProfileInternal(1);
		}

		private void profile2ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			SendProfileInternal(2);
		}

		private void profile3ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			SendProfileInternal(3);
		}

		private void profile4ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			SendProfileInternal(4);
		}

		private void loadProfileFromFileToolStripButton_Click(object sender, EventArgs e)
		{
			LoadProfileFromFile();
		}

		private void saveProfileToFileToolStripButton_Click(object sender, EventArgs e)
		{
			SaveProfileToFile();
		}

		private void getImeiToolStripButton_Click(object sender, EventArgs e)
		{
			GetImeiInternal();
		}

		private void loadProfileFromFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LoadProfileFromFile();
		}

		private void saveProfileToFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveProfileToFile();
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Closing raises FormClosing, which writes the window settings and AppConfig to
			// storage.
			this.Close();
		}

		private void profileNo0ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(0);
		}

		private void profileNo1ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(1);
		}

		private void profileNo3ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(2);
		}

		private void profileNo3ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(3);
		}

		private void profileNo4ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ReadProfileInternal(4);
		}

		private void flashNo1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SendProfileInternal(1);
		}

		private void flashNo2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SendProfileInternal(2);
		}

		private void flashNo3ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SendProfileInternal(3);
		}

		private void flashNo4ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			SendProfileInternal(4);
		}

		/// <summary>
		/// Both save-to-flash entries send to slot 1. ReadProfileForCompare also reads slot 1 for
		/// verification, so the two stay matched.
		/// </summary>
		private void saveProfile1ToFlashToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SendProfileInternal(1);
		}

		private void sendProfile1ToolStripButton_Click(object sender, EventArgs e)
		{
			SendProfileInternal(1);
		}

		private void getIMEINumberToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GetImeiInternal();
		}

		/// <summary>
		/// Protocol sent event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void _port_ProfileSent(object sender, ProfileSentEventArgs e)
		{
			if (_log.IsDebugEnabled) _log.DebugFormat("EVENT.ProfileSent(). e.sent = {0}", e.Sent.ToString());

			// Sent only reports that the write went through; the data is checked later by reading
			// the profile back.
			if (e.Sent)
			{
				// The status stays at VerificationData until _port_ProfileReceived reports the
				// comparison result.
				SetStatusStripText(Properties.Resources.VerificationData, Color.White, Color.Black);

				// wait for a while for device apply difference between platform DB and processor flash
				TimerCallback timerCallBack = new TimerCallback(ReadProfileForCompare);

				if (_log.IsDebugEnabled) _log.DebugFormat("EXITING EVENT.ProfileSent() creating timerCallBack");

				// Created without a due time, so it does not fire until Change sets one.
				System.Threading.Timer timer = new System.Threading.Timer(timerCallBack);

				if (_log.IsDebugEnabled) _log.DebugFormat("EXITING EVENT.ProfileSent() created timerCallBack");
				
				// Due time 500 ms, period Timeout.Infinite: ReadProfileForCompare runs once on a
				// thread-pool thread.
				timer.Change(500, Timeout.Infinite);
			}
			else
			{
				// Nothing was written, so no read-back is awaited.
				waitProfileForCompare = false;
			}

			if (_log.IsDebugEnabled) _log.DebugFormat("EXITING EVENT.ProfileSent()");
		}

		/// <summary>
		/// Reads the profile back from the device to verify the written data.
		/// </summary>
		/// <param name="state">Timer state (unused).</param>
		private void ReadProfileForCompare(object state)
		{
			if (_log.IsDebugEnabled) _log.DebugFormat("***** STARTED ***** ReadProfileForCompare()");

			// Runs on a timer thread, so the UI is disabled through the marshalling wrapper.
			InvokeBeforeSerialPortAction();
			// Fills the current _profile, which SendProfileInternal left as the profileBeforeWrite
			// object. The read-back therefore lands in the profile used for comparison.
			_port.ReadProfile(1, _profile);

			if (_log.IsDebugEnabled) _log.DebugFormat("***** ENDED ***** ReadProfileForCompare()");
		}

		/// <summary>
		/// Profile is received from device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_ProfileReceived(object sender, ProfileReceivedEventArgs e)
		{
			if (_log.IsDebugEnabled) _log.DebugFormat("EVENT.ProfileReceived(). waitProfileForCompare = {0}", waitProfileForCompare);

			// Set only by SendProfileInternal. It turns the next received profile into a
			// verification result instead of a normal load.
			if (waitProfileForCompare)
			{
				string profileDifferences = "";
				// Re-enables the UI before the result dialog, so the toolbar works again once the
				// message is closed.
				InvokeAfterSerialPortAction();
				// Verification path: the profile held just before the write, which the read-back
				// has filled, is compared with the copy of what was sent. Equals_ShowsError returns
				// false on a mismatch and puts the differing parameters into profileDifferences for
				// the message.
				if (!profileBeforeWrite.Equals_ShowsError(profileAfterWrite, out profileDifferences))
				{
					// Both outcomes report slot 1, the only slot ReadProfileForCompare reads.
					SetStatusStripText(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ProfileNotSavedToFlash, 1),
							Color.Red, Color.Black);
					MessageBox.Show("Parameter(s) haven't written:\n\n" + profileDifferences, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					if (_log.IsDebugEnabled) _log.DebugFormat("Parameter(s) haven't written:{0} Error", profileDifferences);
				}
				else
				{
					SetStatusStripText(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ProfileSavedToFlashStatusMsg, 1),
							Color.LightGreen, Color.Black);
				}
				// Cleared on both outcomes, and the early return skips the backup restore, source
				// update and SetProfile that a normal read performs.
				waitProfileForCompare = false;
				return;
			}

			string statusString = string.Empty;

            if (_log.IsDebugEnabled) _log.DebugFormat("EVENT.ProfileReceived() e.Result: {0}", e.Result);

			// Result values not listed leave the status strip as it was, but they still count as
			// failures below, because only Success is treated as success.
			switch (e.Result)
			{
				case ProfileReceivedResult.Success:
					statusString = Properties.Resources.ProfileReceived;
					SetStatusStripText(statusString, Color.LightGreen, Color.Black);
					break;

				case ProfileReceivedResult.Failed:
					statusString = Properties.Resources.ProfileReceivedFailed;
					SetStatusStripText(statusString, Color.Red, Color.Black);
					break;

				case ProfileReceivedResult.InvalidProfile:
					statusString = Properties.Resources.ProfileNotReceived;
					SetStatusStripText(statusString, Color.Red, Color.Black);
					break;

				default:
					break;
			}

            // Any non-success result restores the backup taken by ReadProfileInternal, so the
            // profile that was detached during the read comes back.
            if (e.Result != ProfileReceivedResult.Success)
        	{
				RestoreProfileBackup();

                // Only Failed shows the detailed dialog; InvalidProfile is reported in the status
                // strip alone.
                if (e.Result == ProfileReceivedResult.Failed)
        		{
                    MethodInvoker showError = delegate
                    {
                        RtlAwareMessageBox.Show(Instance, Properties.Resources.ProfileReadErrorDetails,
                         Properties.Resources.ProfileReadErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    };

                    // Invoked without an InvokeRequired check, so this path expects to be raised
                    // off the UI thread.
                    Invoke(showError);
        		}
        	}
            else
            {
                // show we're on device
            	MethodInvoker setDeviceState = delegate
            	                               {
            	                                	// After a successful read the panel shows the device
            	                                	// as the profile's source.
            	                                	profileInfoPanelUserControl.Source = ProfileSourceType.Device;
            	                               };

				this.Invoke(setDeviceState);
            }

            // Reattaches _profile on every non-verification path: the freshly read profile on
            // success, the restored backup on failure.
            MethodInvoker saveProfileAfterRead = delegate
            {
                profileInfoPanelUserControl.Profile = _profile;
                ConfigControlManager.Instance.SetProfile(_profile);
            };

			// most probably called when switching profiles
			if (InvokeRequired)
			{
				// BeginInvoke queues the update without waiting, so the port's thread is not held
				// while the controls rebind.
				BeginInvoke(saveProfileAfterRead);
			}
			else
			{
				saveProfileAfterRead.Invoke();
			}

    		// Re-enables the UI on every normal receive, whichever result came back.
    		InvokeAfterSerialPortAction();
		}

		/// <summary>
		/// Device search finished.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		private void _port_DeviceFound(object sender, DeviceFoundEventArgs e)
		{
			if (_log.IsDebugEnabled) _log.DebugFormat("DeviceFound(). e.PortName={0} ", e.PortName);

			// A successful search does nothing here; only a failed one re-enables the UI and
			// clears the status.
			if (!e.Found)
			{
				InvokeAfterSerialPortAction();

				SetStatusStripText(string.Empty, Color.White, Color.Black);

				MethodInvoker mi = delegate
				   {
					   // An open port means no device answered; a closed port means the port
					   // itself could not be opened. Either message is formatted with the port
					   // name.
					   string msg = _port.IsOpen ? Properties.Resources.DeviceNotFoundMsg : Properties.Resources.PortNotOpened;
					   RtlAwareMessageBox.Show(this,
											   string.Format(msg, _port.PortName),
											   Properties.Resources.DeviceNotFoundTitle,
											   MessageBoxButtons.OK,
											   MessageBoxIcon.Error);
				   };
				Invoke(mi);
			}
		}

		/// <summary>
		/// Imei is recieved from device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_ImeiReceived(object sender, ImeiReceivedEventArgs e)
		{
			SingleParamMethodInvoker invoker = delegate(object parameter)
			                                   {
			                                   	InvokeAfterSerialPortAction();

			                                   	// Re-enables the UI, then shows the IMEI modally,
			                                   	// with "(none)" replacing a null or empty value.
			                                   	using (ImeiForm form = new ImeiForm(string.IsNullOrEmpty(e.Imei) ? "(none)" : e.Imei))
			                                   	{
			                                   		form.ShowDialog(this);
			                                   	}
			                                   };

			if (InvokeRequired)
			{
                Invoke(invoker, e.Imei);
			}
			else
			{
				invoker.Invoke(e.Imei);
			}
		}

		private void _port_Timeout(object sender, EventArgs e)
		{
			// The modal message comes before the UI is re-enabled, so controls stay disabled until
			// the user dismisses it.
			RtlAwareMessageBox.Show(global::FM21XXConfigurator.Properties.Resources.Timeout);
			InvokeAfterSerialPortAction();
		}

		private void _port_Error(object sender, GpsSerialPortErrorEventArgs e)
		{
			// An error event without an exception is ignored, and the UI stays as it was.
			if (e.Error != null)
			{
				InvokeAfterSerialPortAction();

				MethodInvoker mi = delegate
				                   {
				                   	 // The info panel refreshes only when Close reports that the
				                   	 // port was actually closed.
				                   	 if (_port.Close())
				                   	 {
				                   	 	profileInfoPanelUserControl.UpdateGUIOnClose();
				                   	 }

				                   	 RtlAwareMessageBox.Show(this,
				                   	                         e.Error.Message,
				                   	                         Properties.Resources.Error,
				                   	                         MessageBoxButtons.OK,
				                   	                         MessageBoxIcon.Error);
				                   };

				Invoke(mi);
			}
		}

		/// <summary>
		/// Device is reseted.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event argumnets</param>
		void _port_DeviceReseted(object sender, DeviceResetEventArgs e)
		{
			MethodInvoker mi = delegate
			                   {
			                   	// Every step runs inside one marshalled delegate, so the nested
			                   	// Invoke wrappers find no InvokeRequired and run directly.
			                   	InvokeAfterSerialPortAction();

			                   	MessageBox.Show(string.Format("Device reset done."),
			                   	                "device reset",
			                   	                MessageBoxButtons.OK,
			                   	                MessageBoxIcon.Asterisk);

			                   	SetStatusStripText(string.Empty, Color.White, Color.Black);
			                   };

			if (InvokeRequired)
			{
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}

		/// <summary>
		/// Actual profile is recevied from device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Arguments.</param>
		void _port_ActualProfileReceived(object sender, ActualProfileReceivedEventArgs e)
		{
			MethodInvoker mi = delegate
			                   {
			                   	InvokeAfterSerialPortAction();

			                   	// Shows the device's active profile number; the status strip is
			                   	// cleared once the message closes.
			                   	MessageBox.Show(string.Format("Actual profile = {0}", e.ProfileNr),
			                   	                string.Empty,
			                   	                MessageBoxButtons.OK,
			                   	                MessageBoxIcon.Asterisk);

			                   	SetStatusStripText(string.Empty, Color.White, Color.Black);
			                   };

			if (InvokeRequired)
			{
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}

		/// <summary>
		/// Code version is received from device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_CodeVersionReceived(object sender, CodeVersionReceivedEventArgs e)
		{
			MethodInvoker mi = delegate
			                   {
			                   	InvokeAfterSerialPortAction();
			                   	SetStatusStripText(string.Empty, Color.White, Color.Black);

			                   	Version codeVersion = e.CodeVersion;

			                   	if (softwareVersion.Minor == codeVersion.Minor && softwareVersion.Build == codeVersion.Build)
			                   	{
			                   		// The second step of the global-parameters button. It starts
			                   		// only if the port no longer reports busy; if it does, nothing
			                   		// further happens.
			                   		GetParametersInternal();
			                   	}
			                   	else
			                   	{
			                   		// VersionMismatch is formatted with a line break as its first
			                   		// argument and the device version pattern as its second.
			                   		RtlAwareMessageBox.Show(this,
			                   		                        string.Format(Properties.Resources.VersionMismatch, "\r\n",
			                   		                                      string.Format("X.{0}.{1}.Y", codeVersion.Minor, codeVersion.Build)),
			                   		                        Properties.Resources.Warning,
			                   		                        MessageBoxButtons.OK,
			                   		                        MessageBoxIcon.Warning);
			                   	}
			                   };

			if (InvokeRequired)
			{
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}

		/// <summary>
		/// Parameters are recevied from device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		void _port_ParametersReceived(object sender, ParametersReceivedEventArgs e)
		{
			MethodInvoker mi = delegate
			                   {
			                   	InvokeAfterSerialPortAction();
			                   	SetStatusStripText(string.Empty, Color.White, Color.Black);

			                   	// Passes the received parameters to a modal dialog; the using
			                   	// block disposes the form once it closes.
			                   	using (Form parametersDataForm = new GlobalParametersForm(e.Parameters))
			                   	{
			                   		parametersDataForm.ShowDialog(this);
			                   	}
			                   };

			if (InvokeRequired)
			{
				Invoke(mi);
			}
			else
			{
				mi.Invoke();
			}
		}

		private void MainForm_LocationChanged(object sender, EventArgs e)
		{
			// Only normal-state bounds are stored, so a maximized or minimized window does not
			// overwrite the last normal position.
			if (this.WindowState == FormWindowState.Normal)
			{
				Properties.Settings.Default.MainFormLocation = this.Location;
			}
		}

		private void MainForm_Resize(object sender, EventArgs e)
		{
			// Also runs during InitializeComponent, which is why the constructor reads the saved
			// size before building the form.
			if (this.WindowState == FormWindowState.Normal)
			{
				Properties.Settings.Default.MainFormWidth = this.Width;
				Properties.Settings.Default.MainFormHeight = this.Height;
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		    // Settings are written to storage only here; size and position changes are held in
		    // memory until the form closes.
		    Properties.Settings.Default.MainFormWindowState = this.WindowState;
            AppConfig.Instance.Save();
			Properties.Settings.Default.Save();
		}

		private void resetDeviceToolStripButton_Click(object sender, EventArgs e)
		{
			ResetDeviceInternal();
		}

		private void resetDeviceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ResetDeviceInternal();
		}

		private void actualProfileToolStripButton_Click(object sender, EventArgs e)
		{
			GetActualProfileInternal();
		}

		private void getActualProfileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GetActualProfileInternal();
		}

		/// <summary>
		/// Reset device.
		/// </summary>
		private void ResetDeviceInternal()
		{
			// The status text comes before the UI is disabled; _port_DeviceReseted clears it and
			// re-enables the controls.
			if (!_port.IsBusy)
			{
				SetStatusStripText(Properties.Resources.ResetingDevice, Color.White, Color.Black);

				BeforeSerialPortAction();

				_port.ResetDevice();
			}
		}

		/// <summary>
		/// Get actual profile from device.
		/// </summary>
		private void GetActualProfileInternal()
		{
			if (!_port.IsBusy)
			{
				SetStatusStripText(Properties.Resources.GettingActualProfile, Color.White, Color.Black);

				BeforeSerialPortAction();

				// Same request as for the code version, but with a different data selector; the
				// reply arrives through ActualProfileReceived.
				_port.GetPeriodicInfo(Protocol.PeriodicInfoData.ActualProfile);
			}
		}

		/// <summary>
		/// Get code version from device.
		/// </summary>
		private void GetCodeVersionInternal()
		{
			if (!_port.IsBusy)
			{
				SetStatusStripText(Properties.Resources.GettingCodeVersion, Color.White, Color.Black);

				BeforeSerialPortAction();

				// The reply arrives through CodeVersionReceived, which decides whether the
				// parameter read in GetParametersInternal goes ahead.
				_port.GetPeriodicInfo(Protocol.PeriodicInfoData.CodeVersion);
			}
		}

		/// <summary>
		/// Reads global parameters from device.
		/// </summary>
		private void GetParametersInternal()
		{
			if (!_port.IsBusy)
			{
				SetStatusStripText(Properties.Resources.ReadingParameters, Color.White, Color.Black);
				BeforeSerialPortAction();

				// Results arrive through ParametersReceived, which shows them in
				// GlobalParametersForm.
				_port.ReadParameters();
			}
		}

		private void getGlobalParametersToolStripButton_Click(object sender, EventArgs e)
		{
			// The button checks the code version first; parameters are read only when the version
			// matches.
			GetCodeVersionInternal();
		}

		private void loadDefaultProfileToolStripButton_Click(object sender, EventArgs e)
		{
			LoadDefaultProfile();
		}

		private void loadDefaultProfileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LoadDefaultProfile();
		}

		private void sendFileToolStripButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog fileDialog = new OpenFileDialog())
			{
				fileDialog.Multiselect = false;
				fileDialog.Title = "Select file to transmit ...";
				fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				// The filter string is built from a resource format with ".cfw" as its argument.
				fileDialog.Filter = string.Format(global::FM21XXConfigurator.Properties.Resources.FlashFilesFilterFormat, ".cfw");

				if (fileDialog.ShowDialog(this) == DialogResult.OK)
				{
					// The transmission form receives only the chosen path; it runs modally, and no
					// UI state here is disabled around it.
					using (FileTransmissionForm form = new FileTransmissionForm(fileDialog.FileName))
					{
						form.ShowDialog(this);
					}
				}
			}
		}

		private void getFirmwareToolStripButton_Click(object sender, EventArgs e)
		{
			// Called without an IsBusy check or BeforeSerialPortAction, yet
			// _port_FirmwareVersionReceived still calls AfterSerialPortAction when the reply
			// arrives.
			_port.GetFirmwareVersion();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
            // Loads the default profile at start-up, so the controls have data before the user
            // opens a file or reads from the device.
            LoadDefaultProfile();
		}

		/// <summary>
		/// Should be called after load of profile from file 
		/// so we can reset all UI's to read new config.
		/// </summary>
		private void RefreshAllGUI()
		{
			// Saved so that the view returns to the page the user was on after the sweep.
			int currIndex = navigationListBox.SelectedIndex;

			// Selecting each index in turn makes navigationListBox_SelectedIndexChanged rebuild
			// every config control against the new profile. With three items and index 1 current,
			// it selects 0, 1, 2 and then 1, so SwitchConfigControl runs four times.
			for (int i = 0; i < navigationListBox.Items.Count; i++)
			{
				navigationListBox.SelectedIndex = i;
			}

			navigationListBox.SelectedIndex = currIndex;
		}

		#endregion // Menu/Control Events
		#endregion // Methods and Events
	}
}
