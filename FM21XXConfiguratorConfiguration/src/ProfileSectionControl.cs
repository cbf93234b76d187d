/*
 * Provides one grid editor per profile section: the base class binds a DataGridView through a
 * BindingSource to the table named in its constructor, and each subclass only supplies that name.
 * SetProfile must be called before the grid shows anything, and again whenever the profile object
 * changes; CommitData pushes unfinished cell edits into the table before it is read.
 * IOConfigControl adds a combo box that shows and sets the selected IO row's Enable byte.
 */
using System.Windows.Forms;
using FM21XXConfigurator.Common;

namespace FM21XXConfigurator.Configuration
{
    /// <summary>
    /// Edits one section (table) of the profile in a grid.
    /// </summary>
    public class ProfileSectionControl : UserControl
    {
        private readonly string _table;
        private Profile _profile;

        protected ProfileSectionControl(string table)
        {
            _table = table;
            Binding = new BindingSource();
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                Name = "grid",
                DataSource = Binding
            };
            // Runs after every rebinding, because the grid recreates its columns each time, so
            // ProfileId stays hidden for each new profile.
            Grid.DataBindingComplete += (s, e) =>
            {
                if (Grid.Columns.Contains("ProfileId"))
                    Grid.Columns["ProfileId"].Visible = false;
            };
            Controls.Add(Grid);
        }

        public BindingSource Binding { get; private set; }

        public DataGridView Grid { get; private set; }

        protected Profile Profile
        {
            get { return _profile; }
        }

        public virtual void SetProfile(Profile profile)
        {
            _profile = profile;
            // While dropped, the grid keeps what it shows but hears nothing of the table being
            // refilled; it is rebound to the new table in one step.
            Binding.RaiseListChangedEvents = profile != null;
            if (profile != null)
            {
                // Detaching the grid first makes it build its columns anew from the new table
                // instead of keeping the old layout.
                Grid.DataSource = null;
                Binding.DataSource = profile.Tables[_table];
                Grid.DataSource = Binding;
            }
        }

        public void CommitData()
        {
            // The grid's pending cell edit goes into the row first, then the binding source ends
            // the row edit, so the table holds every typed value.
            Grid.EndEdit();
            Binding.EndEdit();
        }
    }

    public class OperatorConfigControl : ProfileSectionControl
    {
        public OperatorConfigControl() : base("Operator") { }
    }

    public class GsmConfigControl : ProfileSectionControl
    {
        public GsmConfigControl() : base("Gsm") { }
    }

    public class SecurenumConfigControl : ProfileSectionControl
    {
        public SecurenumConfigControl() : base("Securenum") { }
    }

    public class GpsConfigControl : ProfileSectionControl
    {
        public GpsConfigControl() : base("Gps") { }
    }

    public class GeofenceFrameConfigControl : ProfileSectionControl
    {
        public GeofenceFrameConfigControl() : base("GeofenceFrame_Hlp") { }
    }

    /// <summary>
    /// The IO events; enabling the selected one checks that the device's event memory still has room
    /// (<see cref="BytesAvailable"/>), which turns it off again when it has not.
    /// </summary>
    public class IOConfigControl : ProfileSectionControl
    {
        public IOConfigControl()
            : base("IO")
        {
            EnableComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Name = "enableComboBox" };
            // Item positions are the Enable values: index 0 is Disable, 1 is Enable.
            EnableComboBox.Items.AddRange(new object[] { Properties.Resources.Disable, Properties.Resources.Enable });
            // SelectionChangeCommitted fires only for a choice made by the user, so
            // ShowCurrentEnable setting the index does not write back to the row.
            EnableComboBox.SelectionChangeCommitted += (s, e) => OnEnableChosen();
            Binding.CurrentChanged += (s, e) => ShowCurrentEnable();
            Controls.Add(EnableComboBox);
        }

        /// <summary>Disable (0) or Enable (1) for the selected IO event.</summary>
        public ComboBox EnableComboBox { get; private set; }

        private Profile.IORow CurrentRow
        {
            get
            {
                System.Data.DataRowView view = Binding.Current as System.Data.DataRowView;
                return view == null ? null : (Profile.IORow)view.Row;
            }
        }

        private void ShowCurrentEnable()
        {
            // The Enable byte is used as the item index, so it must be 0 or 1; other values make
            // SelectedIndex throw.
            EnableComboBox.SelectedIndex = CurrentRow == null ? -1 : CurrentRow.Enable;
        }

        private void OnEnableChosen()
        {
            if (CurrentRow == null)
                return;
            CurrentRow.Enable = (byte)EnableComboBox.SelectedIndex;
            if (CurrentRow.Enable == 1)
            {
                // Nothing keeps the new object; the combo box's index is read back right after, so
                // the row ends with whatever selection remains once BytesAvailable has run.
                new BytesAvailable(Profile, Profile.CurrentProfileId, EnableComboBox);
                CurrentRow.Enable = (byte)EnableComboBox.SelectedIndex;
            }
        }
    }
}
