/*
 * Prints an exception's message to the active AutoCAD document's command line, on a new line after
 * a fixed abort label.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;


namespace AcMain
{
    static class ErrorHandler
    {
        public static void PrintError(Exception _error)
        {
            Document _doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor _ed = _doc.Editor;
            _ed.WriteMessage("\nABBRUCH: " + _error.Message);
        }
    }
}
