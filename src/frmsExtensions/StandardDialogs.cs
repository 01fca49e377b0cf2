using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace frmsExtensions
{
    /// <summary>
    /// file types of the standard dialogs
    /// </summary>
    public enum StandardFileExtensions
    {
        XMLDatei
    }

    /// <summary>
    /// class with standard dialogs
    /// </summary>
    public static class StandardDialogs
    {
        private static readonly Dictionary<StandardFileExtensions, string> _Filters = new Dictionary<StandardFileExtensions, string>
        {
            { StandardFileExtensions.XMLDatei, "XML-Datei (*.xml)|*.xml" }
        };

        /// <summary>
        /// open-file dialog
        /// </summary>
        /// <param name="_Caller">assembly whose name is the title of the dialog</param>
        /// <param name="_Extension">file type to show</param>
        /// <param name="_StartFile">file the dialog starts at</param>
        /// <returns>the chosen file, or "" when cancelled</returns>
        public static string dtOpenFileDialog(Assembly _Caller, StandardFileExtensions _Extension, string _StartFile)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = _Caller.GetName().Name;
                ofd.Filter = _Filters[_Extension];
                ofd.InitialDirectory = Path.GetDirectoryName(_StartFile);
                ofd.FileName = Path.GetFileName(_StartFile);
                return ofd.ShowDialog() == DialogResult.OK ? ofd.FileName : "";
            }
        }
    }
}
