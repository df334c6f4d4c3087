// Stand-in for the host program's settings API (Trados Studio cannot be had here): a settings
// group keeps its values in memory, falling back to GetDefaultValue for what was never set, and
// tells the controls bound to a setting when it changes.
using System;
using System.Collections.Generic;

namespace Sdl.Core.Settings
{
    public class Setting<T>
    {
        private readonly SettingsGroup _group;
        private readonly string _id;

        internal Setting(SettingsGroup group, string id)
        {
            _group = group;
            _id = id;
        }

        public T Value
        {
            get { return (T)(_group.GetValue(_id) ?? default(T)); }
            set
            {
                _group.Values[_id] = value;
                if (_group.SettingChanged != null) _group.SettingChanged(_id);
            }
        }

        public static implicit operator T(Setting<T> setting)
        {
            return setting.Value;
        }
    }

    public abstract class SettingsGroup
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        internal Action<string> SettingChanged;

        public Setting<T> GetSetting<T>(string settingId)
        {
            return new Setting<T>(this, settingId);
        }

        internal object GetValue(string settingId)
        {
            object value;
            return Values.TryGetValue(settingId, out value) ? value : GetDefaultValue(settingId);
        }

        protected virtual object GetDefaultValue(string settingId)
        {
            return null;
        }
    }
}
