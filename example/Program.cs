// The host's part: plays AutoCAD with the stand-in in stubs/AutoCAD. It shows the library's jobs, then runs the
// plug-in's command as AutoCAD does when PIDDWGPROPERTIES is typed; the open drawing's editor is the console.
using System;
using System.IO;
using System.Reflection;
using AcObjectExtensions;
using AcObjectExtensions.MenuExtensions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Runs each part in order, then the command. The plot part reads a Plotters folder beside
        /// the executable, and Directory.GetFiles throws when that folder is missing.
        /// </summary>
        static void Main()
        {
            // The tests expect an item inserted without an RXClass to land in
            // Application.DefaultContextMenuExtensions, which the loop below walks.
            MenuExtensions.ContextMenuInsert(new MenuItemWithTag("Zeichnungseigenschaften", "PIDDWGPROPERTIES",
                (sender, e) => Console.WriteLine("Geklickt: " + e.Name + " (" + e.Tag + ")")));
            foreach (ContextMenuExtension cme in Application.DefaultContextMenuExtensions)
            {
                // Only top-level items are clicked. PerformClick raises Click, so an item with no
                // subscriber does nothing.
                cme.MenuItems.ForEach(item => item.PerformClick());
            }

            // Per the tests, the string gets code 1, the double 1040, the int 90 and the ObjectId
            // 1005 with its hexadecimal handle, so 0x2A7 prints as 2A7.
            Xrecord xrecord = Helper.MakeXRecord(new object[] { "Pumpe P-101", 2.5, 42, true, new ObjectId(0x2A7) });
            foreach (TypedValue tv in xrecord.Data)
            {
                Console.WriteLine("Xrecord: " + tv.TypeCode + " = " + tv.Value);
            }

            string plotters = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plotters");
            // Current is one shared instance whose folders start empty, so both must be set before
            // any list is asked for.
            PlotSettingsValidator.Current.PlotterFolder = plotters;
            PlotSettingsValidator.Current.PlotStyleFolder = Path.Combine(plotters, "Plot Styles");
            Console.WriteLine("Plotstile: " + string.Join(", ", Helper.GetPlotStyleSheets()));
            foreach (string device in Helper.GetPrinters())
            {
                // Each device gets a fresh PlotSettings whose device name is set first, because
                // the media names are read from that file in the plotter folder.
                PlotSettings ps = new PlotSettings();
                PlotSettingsValidator.Current.SetPlotConfigurationName(ps, device);
                Console.WriteLine("Plotter: " + device + ": " + string.Join(", ", Helper.GetCaononicalMediaNames(ps)));
            }

            Console.WriteLine("Befehl: PIDDWGPROPERTIES");
            // Every public method in the plug-in assembly that is marked with this global name is
            // invoked on a new instance, which needs a parameterless constructor.
            foreach (Type type in typeof(PIDDwgProperties.ConfigTemplate).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods())
                {
                    CommandMethodAttribute command = method.GetCustomAttribute<CommandMethodAttribute>();
                    if (command != null && command.GlobalName == "PIDDWGPROPERTIES")
                    {
                        method.Invoke(Activator.CreateInstance(type), null);
                    }
                }
            }
            // WriteMessage writes without a line break, so this ends the last line.
            Console.WriteLine();
        }
    }
}
