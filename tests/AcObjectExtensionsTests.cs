/*
 * Tests the AcObjectExtensions library against the console-based AutoCAD classes. They pin the DXF
 * type codes Helper gives values for Xrecords and XData, and check that plot lists come from the
 * configured folders. They also check that clicked context-menu items hand their name and tag to
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AcObjectExtensions;
using AcObjectExtensions.MenuExtensions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Xunit;

namespace Tests
{
    public class AcObjectExtensionsTests
    {
        /// <summary>
        /// Writes each TypedValue as "code=value", so a whole buffer compares as one array.
        /// </summary>
        private static object[] Values(Xrecord _xrecord)
        {
            return _xrecord.Data.Select(tv => tv.TypeCode + "=" + tv.Value).ToArray();
        }

        [Fact]
        public void XRecordFromValuesSkipsNulls()
        {
            // The null is skipped, so the eleven inputs give ten values: the first seven are
            // checked as text, the last three by code.
            Xrecord xrecord = Helper.MakeXRecord(new object[] { "P-101", 2.5, 42, null, true, false, (short)3, new ObjectId(0x2A7),
                new Point2d(1, 2), new Point3d(1, 2, 3), new LayerTableRecord { Name = "Rohre" } });

            // Expected codes: string 1, double 1040, int 90, true 5021 and false 5019 (both with
            // -1), short 5003, and ObjectId 1005 holding its handle in hexadecimal.
            Assert.Equal(new object[] { "1=P-101", "1040=2.5", "90=42", "5021=-1", "5019=-1", "5003=3", "1005=2A7" }, Values(xrecord).Take(7));
            Assert.Equal(new[] { 1010, 1011, 1003 }, xrecord.Data.Skip(7).Select(tv => tv.TypeCode));
            // Index 8 is the Point3d, compared by its fields through struct equality.
            Assert.Equal(new Point3d(1, 2, 3), xrecord.Data[8].Value);
        }

        [Fact]
        public void XRecordFromTypedValuesAndResultBuffer()
        {
            TypedValue[] values = { new TypedValue(1, "a"), new TypedValue(70, 5) };
            ResultBuffer rb = new ResultBuffer { values[0] };

            // A TypedValue array is expected to come back element by element in the same order.
            Assert.Equal(values, Helper.MakeXRecord(values).Data);
            // A ResultBuffer is expected to become Data itself, the same reference rather than a
            // copy.
            Assert.Same(rb, Helper.MakeXRecord(rb).Data);
        }

        [Fact]
        public void IntDxfCodeWithAndWithoutXDataOffset()
        {
            // The extra argument 70 replaces the int code 90, while the string keeps code 1.
            Assert.Equal(new object[] { "70=7", "1=a" }, Values(Helper.MakeXRecord(new object[] { 7, "a" }, 70)));
            // With the XData flag, 70 becomes 1070, and strings take 1000.
            Assert.Equal(1070, Helper.GetTypedValue(7, true, 70).TypeCode);
            Assert.Equal(1000, Helper.GetTypedValue("a", true, 70).TypeCode);
        }

        [Fact]
        public void TypedValueForXData()
        {
            object[] values = { "a", 2.5, 7, new ObjectId(255), new Point2d(1, 2), new Point3d(1, 2, 3), new LayerTableRecord { Name = "L" } };

            // Under the XData defaults, both point types get 1010.
            Assert.Equal(new[] { 1000, 1040, 1070, 1005, 1010, 1010, 1003 }, values.Select(v => Helper.GetTypedValue(v).TypeCode));
            Assert.Equal("FF", Helper.GetTypedValue(new ObjectId(255)).Value);
        }

        [Fact]
        public void UnknownTypeGivesEmptyTypedValue()
        {
            // Unsupported types such as DateTime, or float with an int code, give the default
            // TypedValue: code 0 and a null value.
            Assert.Equal(new TypedValue(), Helper.GetTypedValue(DateTime.Now));
            Assert.Equal(new TypedValue(), Helper.GetTypedValue(1.5f, false, 90));
        }

        [Fact]
        public void PlotListsComeFromTheFolders()
        {
            // A new temporary folder serves as both the plotter folder and the style folder.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllLines(Path.Combine(dir, "Plotter.pc3"), new[] { "ISO_A4", "ISO_A3" });
            File.WriteAllText(Path.Combine(dir, "mono.ctb"), "");
            File.WriteAllText(Path.Combine(dir, "named.stb"), "");
            // The .txt file matches no pattern. The .ctb files come before .stb because the
            // patterns are searched in that order.
            File.WriteAllText(Path.Combine(dir, "readme.txt"), "");
            PlotSettingsValidator.Current.PlotterFolder = PlotSettingsValidator.Current.PlotStyleFolder = dir;
            PlotSettings ps = new PlotSettings();
            PlotSettingsValidator.Current.SetPlotConfigurationName(ps, "Plotter.pc3");

            Assert.Equal(new[] { "Plotter.pc3" }, Helper.GetPrinters());
            Assert.Equal(new[] { "mono.ctb", "named.stb" }, Helper.GetPlotStyleSheets());
            Assert.Equal(new[] { "ISO_A4", "ISO_A3" }, Helper.GetCaononicalMediaNames(ps));
        }

        [Fact]
        public void ContextMenusHandNameAndTagOnClick()
        {
            List<string> clicked = new List<string>();
            MenuItemWithTag.OnClickEvent handler = (sender, e) => clicked.Add(e.Name + ":" + e.Tag);
            MenuItem owner = new MenuItem("Eigenschaften");
            MenuItemWithTag sub = new MenuItemWithTag(owner, "Bearbeiten", 2, handler);
            // GetClass keeps one RXClass per type in a dictionary, which the Assert.Same below
            // relies on.
            RXClass layers = RXClass.GetClass(typeof(LayerTableRecord));

            MenuExtensions.ContextMenuInsert(new MenuItemWithTag("Anzeigen", 1, handler));
            // Application's lists are static and grow across tests, so the next lines take Last().
            MenuExtensions.ContextMenuInsert(owner, layers);
            Application.DefaultContextMenuExtensions.Last().MenuItems.Single().PerformClick();
            KeyValuePair<RXClass, ContextMenuExtension> objectMenu = Application.ObjectContextMenuExtensions.Last();
            objectMenu.Value.MenuItems.Single().MenuItems.Single().PerformClick();

            Assert.Same(layers, objectMenu.Key);
            // An item built with an owner is expected to be added to the owner's MenuItems.
            Assert.Same(sub, owner.MenuItems.Single());
            Assert.Equal(new[] { "Anzeigen:1", "Bearbeiten:2" }, clicked);
        }
    }
}
