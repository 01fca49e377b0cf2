// A plain stand-in for AutoCAD's .NET API: AutoCAD is a host that can't be had here. It holds only the members
// that this project calls; the open drawing's editor is the console, and the plot lists come from real folders.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Editor Editor { get; } = new Editor();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();
    }

    public static class Application
    {
        /// <summary>the extensions of the default context menu, for the host to list and click</summary>
        public static readonly List<ContextMenuExtension> DefaultContextMenuExtensions = new List<ContextMenuExtension>();

        /// <summary>the extensions of the object types' context menus, for the host to list and click</summary>
        public static readonly List<KeyValuePair<RXClass, ContextMenuExtension>> ObjectContextMenuExtensions = new List<KeyValuePair<RXClass, ContextMenuExtension>>();

        public static void AddDefaultContextMenuExtension(ContextMenuExtension _cme)
        {
            DefaultContextMenuExtensions.Add(_cme);
        }

        public static void AddObjectContextMenuExtension(RXClass _class, ContextMenuExtension _cme)
        {
            ObjectContextMenuExtensions.Add(new KeyValuePair<RXClass, ContextMenuExtension>(_class, _cme));
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        /// <summary>one open drawing</summary>
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static void ShowAlertDialog(string _message)
        {
            Console.WriteLine(_message);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel }

    public class PromptResult
    {
        internal PromptResult(PromptStatus _status, string _stringResult)
        {
            Status = _status;
            StringResult = _stringResult;
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public class KeywordCollection : List<string>
    {
        public string Default { get; set; }
    }

    public class PromptKeywordOptions
    {
        public PromptKeywordOptions(string _message)
        {
            Message = _message;
        }

        public string Message { get; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    /// <summary>the editor of the open drawing: the console</summary>
    public class Editor
    {
        public void WriteMessage(string _message)
        {
            Console.Write(_message);
        }

        /// <summary>
        /// asks until the answer is a keyword or its start, or an empty line where there is a default keyword;
        /// the end of the input cancels
        /// </summary>
        public PromptResult GetKeywords(PromptKeywordOptions _options)
        {
            while (true)
            {
                WriteMessage("\n" + _options.Message + " [" + string.Join("/", _options.Keywords) + "] <" + _options.Keywords.Default + ">: ");
                string answer = Console.ReadLine();
                if (answer == null)
                {
                    return new PromptResult(PromptStatus.Cancel, "");
                }
                string keyword = answer == "" ? _options.Keywords.Default
                    : _options.Keywords.Find(k => k.StartsWith(answer, StringComparison.OrdinalIgnoreCase));
                if (keyword != null)
                {
                    return new PromptResult(PromptStatus.OK, keyword);
                }
            }
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct TypedValue
    {
        public TypedValue(int _typeCode, object _value)
        {
            TypeCode = _typeCode;
            Value = _value;
        }

        public int TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer : List<TypedValue>
    {
    }

    public class Xrecord
    {
        public ResultBuffer Data { get; set; }
    }

    public struct Handle
    {
        private readonly long _value;

        public Handle(long _value)
        {
            this._value = _value;
        }

        /// <summary>hexadecimal, as handles are written</summary>
        public override string ToString()
        {
            return _value.ToString("X");
        }
    }

    public struct ObjectId
    {
        public ObjectId(long _handle)
        {
            Handle = new Handle(_handle);
        }

        public Handle Handle { get; }
    }

    public class LayerTableRecord
    {
        public string Name { get; set; }
    }

    public class PlotSettings
    {
        internal string PlotDeviceName;
    }

    /// <summary>
    /// lists the device configurations (*.pc3) of the plotter folder, the plot style sheets (*.ctb, *.stb) of the
    /// plot-style folder, and the media names that a device file holds, one a line: the stand-in's own format
    /// </summary>
    public class PlotSettingsValidator
    {
        public static PlotSettingsValidator Current { get; } = new PlotSettingsValidator();

        /// <summary>setting of the stand-in: the folder of the device configurations</summary>
        public string PlotterFolder { get; set; } = "";

        /// <summary>setting of the stand-in: the folder of the plot style sheets</summary>
        public string PlotStyleFolder { get; set; } = "";

        public StringCollection GetPlotDeviceList()
        {
            return FileNames(PlotterFolder, "*.pc3");
        }

        public StringCollection GetPlotStyleSheetList()
        {
            return FileNames(PlotStyleFolder, "*.ctb", "*.stb");
        }

        public StringCollection GetCanonicalMediaNameList(PlotSettings _ps)
        {
            StringCollection names = new StringCollection();
            names.AddRange(File.ReadAllLines(Path.Combine(PlotterFolder, _ps.PlotDeviceName)));
            return names;
        }

        public void SetPlotConfigurationName(PlotSettings _ps, string _plotDeviceName)
        {
            _ps.PlotDeviceName = _plotDeviceName;
        }

        private static StringCollection FileNames(string _folder, params string[] _patterns)
        {
            StringCollection names = new StringCollection();
            foreach (string pattern in _patterns)
            {
                foreach (string file in Directory.GetFiles(_folder, pattern))
                {
                    names.Add(Path.GetFileName(file));
                }
            }
            return names;
        }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        private readonly double _x, _y;

        public Point2d(double _x, double _y)
        {
            this._x = _x;
            this._y = _y;
        }
    }

    public struct Point3d
    {
        private readonly double _x, _y, _z;

        public Point3d(double _x, double _y, double _z)
        {
            this._x = _x;
            this._y = _y;
            this._z = _z;
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    public class Exception : System.Exception
    {
    }

    public class RXClass
    {
        private static readonly Dictionary<Type, RXClass> _classes = new Dictionary<Type, RXClass>();

        /// <summary>the one runtime class of a .NET type</summary>
        public static RXClass GetClass(Type _type)
        {
            if (!_classes.TryGetValue(_type, out RXClass rxClass))
            {
                _classes[_type] = rxClass = new RXClass();
            }
            return rxClass;
        }
    }

    /// <summary>marks the method that AutoCAD calls when the command's global name is typed</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string _globalName)
        {
            GlobalName = _globalName;
        }

        public string GlobalName { get; }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public class MenuItem
    {
        public MenuItem(string _text)
        {
            Text = _text;
        }

        public string Text { get; }
        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();
        public event EventHandler Click;

        /// <summary>for the host: the user clicks the item</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ContextMenuExtension
    {
        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();
    }
}
