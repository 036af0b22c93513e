/*
 * Reads and writes int, string and bool settings under a registry path made of a caller-supplied
 * root key plus a slash-separated subkey path, which the constructor splits into segments. Reads
 * walk the path with OpenSubKey and give back the caller's default when any key or value is
 * missing or the stored text does not parse. Writes walk the same path with CreateSubKey, so
 * missing keys are created, and report success as a bool instead of throwing. An empty section
 * stores the value directly under the path; otherwise the section is one more subkey level.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace eSync
{
    public class RegistrySettings
    {
        #region Variables
        private RegistryKey rootKey;
        /// <summary>
        /// Path segments below the root, filled by the constructor; for example "/Software/App/"
        /// becomes ["Software", "App"].
        /// </summary>
        private string[] subKeys;
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the raw value, or null if any segment, the section or the value is absent; once
        /// a segment is missing, the loop leaves targetKey null and skips the rest.
        /// </summary>
        private object ReadObject(string section, string key)
        {
            object objectValue = null;
            RegistryKey targetKey = rootKey;
            foreach (string subKey  in subKeys)
            {
                if (targetKey != null)
                {
                    RegistryKey parentKey = targetKey;
                    targetKey = targetKey.OpenSubKey(subKey);
                    // The root key belongs to the caller, so only keys opened during this walk are
                    // closed.
                    if (parentKey != rootKey)
                    {
                        parentKey.Close();
                    }
                }
            }
            if (targetKey!=null)
            {
                if (section != "")
                {
                    RegistryKey pathKey = targetKey;
                    targetKey = targetKey.OpenSubKey(section);
                    pathKey.Close();
                }
                if (targetKey != null)
                {
                    objectValue = targetKey.GetValue(key);
                    targetKey.Close();
                }
            }
            return objectValue;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The value is parsed from its text form, so a stored DWORD 5 or the string "5" both give
        /// 5; text such as "abc" throws inside the try and the default is returned.
        /// </summary>
        public int ReadValue(string section, string key, int defaultValue)
        {
            int readValue = defaultValue;
            try
            {
                object returnValue = ReadObject(section, key);
                if (returnValue != null)
                {
                    readValue = int.Parse(returnValue.ToString());
                }
            }
            catch (Exception)
            {
            }
            return readValue;

        }

        public string ReadValue(string section, string key, string defaultValue)
        {
            string readValue = defaultValue;
            try
            {
                object returnValue = ReadObject(section, key);
                if (returnValue != null)
                {
                    readValue = returnValue.ToString();
                }
            }
            catch (Exception)
            {
            }
            return readValue;
        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any case, which matches the text a bool value
        /// written by WriteValue is stored as.
        /// </summary>
        public bool ReadValue(string section, string key, bool defaultValue)
        {
            bool readValue = defaultValue;
            try
            {
                object returnValue = ReadObject(section, key);
                if (returnValue != null)
                {
                    readValue = bool.Parse(returnValue.ToString());
                }
            }
            catch (Exception)
            {
            }
            return readValue;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Any exception, such as missing write access, is swallowed and reported as false; true is
        /// returned only after SetValue has run.
        /// </summary>
        private bool WriteObject(string section, string key, object objectValue)
        {
            bool writeSuccessful = false;
            try
            {
                RegistryKey targetKey = rootKey;
                foreach (string subKey in subKeys)
                {
                    if (targetKey != null)
                    {
                        RegistryKey parentKey = targetKey;
                        // CreateSubKey opens the key when it already exists, so repeated writes
                        // reuse the same path.
                        targetKey = targetKey.CreateSubKey(subKey);
                        if (parentKey != rootKey)
                        {
                            parentKey.Close();
                        }
                    }
                }

                if (targetKey != null)
                {
                    if (section != "")
                    {
                        RegistryKey pathKey = targetKey;
                        targetKey = targetKey.CreateSubKey(section);
                        pathKey.Close();
                    }

                    if (targetKey != null)
                    {
                        // An int is stored as a DWORD; a string or bool is stored as a string
                        // value.
                        targetKey.SetValue(key, objectValue);
                        targetKey.Close();
                        writeSuccessful = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return writeSuccessful;
        }

        public bool WriteValue(string section, string key, int intValue)
        {
            return WriteObject(section, key, intValue);
        }

        public bool WriteValue(string section, string key, string stringValue)
        {
            return WriteObject(section, key, stringValue);
        }

        public bool WriteValue(string section, string key, bool boolValue)
        {
            return WriteObject(section, key, boolValue);
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Only one leading and one trailing "/" are removed, so "/Software/eSync/" gives the
        /// segments "Software" and "eSync"; backslashes are not treated as separators.
        /// </summary>
        public RegistrySettings(RegistryKey rootKey, string subKey)
        {
            this.rootKey = rootKey;
            //strip any leading or endings slashes
            if (subKey.StartsWith("/"))
            {
                subKey = subKey.Remove(0, 1);
            }
            if (subKey.EndsWith("/"))
            {
                subKey = subKey.Remove(subKey.Length-1, 1);
            }
            subKeys = subKey.Split('/');
        }

        #endregion
    }
}
