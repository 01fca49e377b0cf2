/*
 * Runs the PIDDWGPROPERTIES command. It passes the active drawing's editor to
 * ConfigTemplate.SelectConfig and writes the chosen file's name, and any exception goes to
 * AcMain.ErrorHandler.PrintError.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;


namespace PIDDwgProperties
{
    /// <summary>
    /// the commands of the plug-in
    /// </summary>
    public class Commands
    {
        [CommandMethod("PIDDWGPROPERTIES")]
        public void PIDDwgPropertiesCommand()
        {
            try
            {
                Editor _ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ConfigTemplate config = ConfigTemplate.SelectConfig(_ed);
                // Null means no configuration was taken; per the tests, this covers cancel, first
                // run and load error.
                if (config != null)
                {
                    _ed.WriteMessage("\nKonfiguration: " + config.CurrentFileName);
                }
            }
            catch (System.Exception ex)
            {
                // The tests expect this to write "\nABBRUCH: " followed by the exception message.
                AcMain.ErrorHandler.PrintError(ex);
            }
        }
    }
}
