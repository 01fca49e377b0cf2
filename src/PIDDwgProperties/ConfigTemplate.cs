/*
 * Keeps a plugin configuration as an XML file, by default beside the executing assembly. The
 * object writes itself with Serialize and is read back through Deserialize, and the constructors
 * that take a flag write a file at once. SelectConfig picks the file from the user's stored
 * settings and a command-line prompt. When the file is missing, Load writes a default one, alerts
 * the user and returns null.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System.Reflection;
using System.IO;
using Interop;
using frmsExtensions;
using Autodesk.AutoCAD.Windows;
using AcObjectExtensions;
using w = System.Windows;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using PIDDwgProperties.Properties;






namespace PIDDwgProperties
{
    /// <summary>
    /// class for config file
    /// </summary>
    public class ConfigTemplate
  {
        private const string _FileName = "PIDDwgProperties_config.xml";

        private string _CurrentFileName;
        /// <summary>
        /// This property is internal, so XmlSerializer skips it and the file never stores its own
        /// path. Load sets it after reading.
        /// </summary>
        internal string CurrentFileName
        {
            get { return _CurrentFileName; }
            set { _CurrentFileName = value; }
        }

        public static string StandardConfigFullName
        {
            get
            {
                return GetAssemblyPath() + _FileName;
            }
        }

        public ConfigTemplate()
        {
        }

    /// <summary>
    /// Writes the new default object to the standard path at once, overwriting any file already
    /// there.
    /// </summary>
    public ConfigTemplate(Boolean _CreateStandard)
    {
            
            this.InitializeNew(true, ConfigTemplate.StandardConfigFullName);
      
    }

        public ConfigTemplate(Boolean _CreateStandard, string _CurrentFileName)
        {

            this.InitializeNew(true, _CurrentFileName);

        }

        private void InitializeNew(Boolean _CreateStandard, string _cFileName)
        {
            this._CurrentFileName = _cFileName;
            Serialize.ToXMLfile(this, this._CurrentFileName);
        }

        public void Save()
        {
            this.SaveAs(this.CurrentFileName);
        }

        public void SaveAs(string _SaveAsFileName)
        {
            Serialize.ToXMLfile(this, _SaveAsFileName);
        }

        public static ConfigTemplate Load()
        {
            return ConfigTemplate.Load(StandardConfigFullName);

        }

        public static ConfigTemplate Load(string _cFileName)
        {
            if (File.Exists(_cFileName))
            {
                ConfigTemplate temReturn = (ConfigTemplate)Deserialize.FromXMLfile(typeof(ConfigTemplate), _cFileName);
                temReturn.CurrentFileName = _cFileName;

                return temReturn;

            }
            else
            {
                // Writes default values to the requested path, then returns null so the caller
                // stops. The user is told to edit the file and run the command again.
                new ConfigTemplate(true, _cFileName);
                Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Die Konfiguration wurde nicht gefunden!" + "\n\n" + "Die Konfiguration wurde unter Verwendung von Standardwerten erzeugt:" + "\n" + _cFileName + "\n\nPassen Sie Konfiguration an, und starten den Befehl erneut!");
                return null;

            }



        }

        /// <summary>
        /// Returns the configuration to use. Returns null when the user cancels, chooses no
        /// existing file, or loading fails or only created a default file.
        /// </summary>
        static public ConfigTemplate SelectConfig(Editor _ed)
        {
            ConfigTemplate configTemReturn = null;

            _Settings = Settings.Default;
            // If the stored last file still exists, the user gets a yes/no prompt. Otherwise the
            // standard path is stored and loaded.
            if (_Settings.LastConfigFile != "" && File.Exists(_Settings.LastConfigFile))
            {
                // The path is printed first so the user sees which file the question refers to. A
                // cancelled prompt returns null.
                _ed.WriteMessage("\n" + _Settings.LastConfigFile);
                PromptResult pr = _ed.dtGetYesNo("Möchten Sie die zuletzt gewählte Konfiguration erneut verwenden?", true);
                if (pr.Status != PromptStatus.OK)
                {
                    return null;
                }

                // Any answer other than "Ja" opens a file dialog starting at the last file. The
                // choice is stored only if that file exists.
                if (pr.StringResult!="Ja")
                {
                    string strResult = frmsExtensions.StandardDialogs.dtOpenFileDialog(Assembly.GetExecutingAssembly(), StandardFileExtensions.XMLDatei, _Settings.LastConfigFile);
                if (strResult == "" || (strResult != "" && !File.Exists(strResult)))
                {
                return null;
                }

                 _Settings.LastConfigFile = strResult;
                  _Settings.Save();
                }

                    // Exceptions from Load, whether from AutoCAD or anything else, are shown as an
                    // alert and leave the result null.
                    try
                    {
                        configTemReturn = ConfigTemplate.Load(_Settings.LastConfigFile);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception exAcad)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Fehler (" + exAcad.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.LastConfigFile + "\n\n" + "Bitte prüfen Sie die Datei und starten den Befehl erneut!");
                    }
                    catch (System.Exception exGlob)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowAlertDialog("Fehler (" + exGlob.Message + ") beim Laden der Konfiguration!\n\n" + _Settings.LastConfigFile + "\n\n" + "Bitte prüfen Sie die Datei und starten den Befehl erneut!");
                    }
                    if (configTemReturn == null)
                    {
                        return null;
                    }
            }
            else
            {
                // The standard path is stored before loading, so once the default file exists the
                // next call offers it in the prompt.
                _Settings.LastConfigFile = ConfigTemplate.StandardConfigFullName;
                _Settings.Save();
                configTemReturn = ConfigTemplate.Load();
                if (configTemReturn == null)
                {
                    return null;
                }
            }
            return configTemReturn;

        }

        private static Settings _Settings;

        private static string GetAssemblyPath()
        {
            Assembly assemblyCurrent = Assembly.GetExecutingAssembly();
            FileInfo fi = new FileInfo(assemblyCurrent.Location);
            // Makes sure the path ends in one backslash so StandardConfigFullName can append the
            // file name. For example, D:\Tools becomes D:\Tools\.
            if (!fi.DirectoryName.EndsWith(@"\"))
            {
                return fi.DirectoryName + @"\";
            }
            else
            {
                return fi.DirectoryName;
            }
        }
  }
}
