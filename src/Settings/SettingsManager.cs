using System;
using System.Collections.Generic;
using System.IO;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Settings
{
    /// <summary>
    /// A store of named values kept in one file. Each value is held in its serialized form, so it
    /// reads back as it was written and later changes to the written object do not reach the
    /// store. With an access key the file is encrypted with it (a gadget instance's store);
    /// without one it is not (the global store).
    /// </summary>
    public class SettingsManager
    {
        private readonly string _path;
        private readonly string _accessKey;
        private Dictionary<string, byte[]> _values;

        /// <summary>
        /// A null path keeps the values in memory only.
        /// </summary>
        public SettingsManager(string path, string accessKey)
        {
            _path = path;
            _accessKey = accessKey;
            _values = Load() ?? new Dictionary<string, byte[]>();
        }

        internal static string GetGadgetStorePath(string settingsId)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + "\\DalvaRia\\SideBar\\Settings\\" + settingsId + ".dat";
        }

        public bool ReadBool(string key, bool defaultValue)
        {
            return ReadObject<bool>(key, defaultValue);
        }

        public int ReadInt(string key, int defaultValue)
        {
            return ReadObject<int>(key, defaultValue);
        }

        public string ReadString(string key, string defaultValue)
        {
            return ReadObject<string>(key, defaultValue);
        }

        public T ReadObject<T>(string key)
        {
            return ReadObject<T>(key, default(T));
        }

        /// <summary>
        /// A missing key, or a value of another type, gives the default.
        /// </summary>
        public T ReadObject<T>(string key, T defaultValue)
        {
            byte[] data;
            if (!_values.TryGetValue(key, out data))
                return defaultValue;

            object value = Serializer.FromBytes(data);
            return value is T ? (T)value : defaultValue;
        }

        public void WriteBool(string key, bool value)
        {
            WriteObject<bool>(key, value);
        }

        public void WriteInt(string key, int value)
        {
            WriteObject<int>(key, value);
        }

        public void WriteString(string key, string value)
        {
            WriteObject<string>(key, value);
        }

        /// <summary>
        /// Null removes the key. Nothing reaches the file before Save.
        /// </summary>
        public void WriteObject<T>(string key, T value)
        {
            if (value == null)
                _values.Remove(key);
            else
                _values[key] = Serializer.ToBytes(value);
        }

        public void Save()
        {
            if (_path == null)
                return;

            string text = Convert.ToBase64String(Serializer.ToBytes(_values));
            if (_accessKey != null)
                Security.Encrypt(_accessKey, ref text);

            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, text);
        }

        /// <summary>
        /// A missing file, or one that the key does not open, gives null.
        /// </summary>
        private Dictionary<string, byte[]> Load()
        {
            try
            {
                if (_path == null || !File.Exists(_path))
                    return null;

                string text = File.ReadAllText(_path);
                if (_accessKey != null && !Security.Decrypt(_accessKey, ref text))
                    return null;

                return Serializer.FromBytes(Convert.FromBase64String(text)) as Dictionary<string, byte[]>;
            }
            catch
            {
                return null;
            }
        }
    }
}
