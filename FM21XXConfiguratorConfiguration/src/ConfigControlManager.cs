using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FM21XXConfigurator.Common;

namespace FM21XXConfigurator.Configuration
{
    /// <summary>
    /// The config controls, one per profile section: the list the navigation shows, the controls
    /// themselves (made once, on first use) and the profile they all edit.
    /// </summary>
    public sealed class ConfigControlManager
    {
        private static readonly ConfigControlManager instance = new ConfigControlManager();

        private static readonly List<ConfigControlInfo> supportedControls = new List<ConfigControlInfo>
        {
            new ConfigControlInfo("Operator", typeof(OperatorConfigControl)),
            new ConfigControlInfo("GSM", typeof(GsmConfigControl)),
            new ConfigControlInfo("Secure numbers", typeof(SecurenumConfigControl)),
            new ConfigControlInfo("IO events", typeof(IOConfigControl)),
            new ConfigControlInfo("GPS", typeof(GpsConfigControl)),
            new ConfigControlInfo("Geofence frames", typeof(GeofenceFrameConfigControl)),
        };

        private readonly Dictionary<string, ProfileSectionControl> _controls = new Dictionary<string, ProfileSectionControl>();
        private Profile _profile;

        private ConfigControlManager()
        {
        }

        public static ConfigControlManager Instance
        {
            get { return instance; }
        }

        public static IList<ConfigControlInfo> SupportedControls
        {
            get { return supportedControls; }
        }

        /// <summary>The control of the type, made on first use and bound to the current profile.</summary>
        public Control GetControl(string qualifiedTypeName)
        {
            ProfileSectionControl control;
            if (!_controls.TryGetValue(qualifiedTypeName, out control) || control.IsDisposed)
            {
                control = (ProfileSectionControl)Activator.CreateInstance(Type.GetType(qualifiedTypeName, true));
                control.SetProfile(_profile);
                _controls[qualifiedTypeName] = control;
            }
            return control;
        }

        public void SetProfile(Profile profile)
        {
            _profile = profile;
            foreach (ProfileSectionControl control in _controls.Values)
                control.SetProfile(profile);
        }

        /// <summary>Unbinds the controls, while the profile is being replaced.</summary>
        public void DropProfile()
        {
            SetProfile(null);
        }

        /// <summary>Ends the edits still open in the controls, so the profile holds them.</summary>
        public void CommitData()
        {
            foreach (ProfileSectionControl control in _controls.Values)
                control.CommitData();
        }

        public Profile GetProfile()
        {
            return _profile;
        }
    }

    public sealed class ConfigControlInfo
    {
        public ConfigControlInfo(string friendlyName, Type type)
        {
            FriendlyName = friendlyName;
            QualifiedTypeName = type.AssemblyQualifiedName;
        }

        public string FriendlyName { get; private set; }
        public string QualifiedTypeName { get; private set; }
    }
}
