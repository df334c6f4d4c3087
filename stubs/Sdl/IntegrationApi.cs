// Stand-in for the host program's desktop API (Trados Studio cannot be had here): binds a control
// property to a setting both ways, and makes a settings page's control with its settings.
using System;
using System.Reflection;
using System.Windows.Forms;
using Sdl.Core.Settings;

namespace Sdl.Desktop.IntegrationApi
{
    public interface ISettingsAware<T>
    {
        T Settings { get; set; }
    }

    public static class SettingsBinder
    {
        /// <summary>
        /// Shows the setting's value in the control's property each time the setting changes, and
        /// writes the property back to the setting each time its Changed event fires.
        /// </summary>
        public static void DataBindSetting<T>(Control control, string propertyName, SettingsGroup settingsGroup,
            string settingId)
        {
            Setting<T> setting = settingsGroup.GetSetting<T>(settingId);
            PropertyInfo property = control.GetType().GetProperty(propertyName);
            property.SetValue(control, setting.Value, null);
            settingsGroup.SettingChanged += id =>
            {
                if (id == settingId) property.SetValue(control, setting.Value, null);
            };
            control.GetType().GetEvent(propertyName + "Changed").AddEventHandler(control,
                new EventHandler((sender, e) => setting.Value = (T)property.GetValue(control, null)));
        }
    }

    /// <summary>
    /// What the host knows of a settings page: it hands the settings in and asks for the control.
    /// </summary>
    public abstract class AbstractSettingsPage
    {
        public object DataSource { get; set; }

        public abstract object GetControl();
    }

    public class DefaultSettingsPage<TControl, TSettings> : AbstractSettingsPage
        where TControl : Control, ISettingsAware<TSettings>, new()
        where TSettings : SettingsGroup
    {
        public override object GetControl()
        {
            TControl control = new TControl();
            control.Settings = (TSettings)DataSource;
            return control;
        }
    }
}
