using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.AutoCAD.EditorInput;


namespace AcObjectExtensions
{
  /// <summary>
  /// class with helper functions
  /// </summary>
  public static class Helper
  {

    /// <summary>
    /// Makes of an array with objects (at present: string, double and int)
    /// a Xrecord where the elements are saved as Dxf codes 1 (string),1040 (double) or 90 (int)
    /// </summary>
    /// <param name="_datas">array with objects (string, double or int) which to add to the xrecord data field</param>
    /// <returns>new xrecord object (not attached to any database)</returns>
    public static Xrecord MakeXRecord(object[] _datas)
    {
      // Null items are skipped, so the record can hold fewer values than _datas has. Strings get
      // code 1, doubles 1040 and ints 90.
      Xrecord xrecord = new Xrecord();
      ResultBuffer rb = new ResultBuffer();
      foreach (object item in _datas)
      {
        if (item != null)
        {
          // false selects the plain codes, so a string gets code 1 rather than the xdata code
          // 1000.
          rb.Add(GetTypedValue(item, false, 90));
        }
      }

      xrecord.Data = rb;
      return xrecord;
    }

    /// <summary>
    /// The buffer is used as given, with no filtering or conversion.
    /// </summary>
    public static Xrecord MakeXRecord(ResultBuffer _rb)
    {
      return new Xrecord
             {
               Data = _rb
             };
    }

    /// <summary>
    /// Makes of an array of typedvalues a Xrecord
    /// </summary>
    /// <param name="_datas">array of typedvalues</param>
    /// <returns>new xrecord object (not attached to any database)</returns>
    public static Xrecord MakeXRecord(TypedValue[] _datas)
    {
      Xrecord xrecord = new Xrecord();
      ResultBuffer rb = new ResultBuffer();
      foreach (TypedValue item in _datas)
      {

        // Values are added unchanged and in array order. TypedValue is a struct, so there is no
        // null case to skip.
        rb.Add(item);
      }

      xrecord.Data = rb;
      return xrecord;
    }

    /// <summary>
    /// Makes of an array with objects (at present: string, double and int)
    /// a Xrecord where the elements are saved as Dxf codes 1 (string),1040 (double) or the given int as _IntAsDxfCode int data
    /// </summary>
    /// <param name="_datas">array with objects (string, double or int) which to add to the xrecord data field</param>
    /// <param name="_IntAsDxfCode">Int with the ixf code the int data is saved</param>
    /// <returns>new xrecord object (not attached to any database)</returns>
    public static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
    {
      Xrecord xrecord = new Xrecord();
      ResultBuffer rb = new ResultBuffer();
      foreach (object item in _datas)
      {
        if (item != null)
        {
          // Because _asXData is false, int values get exactly _IntAsDxfCode, with no offset added.
          rb.Add(GetTypedValue(item, false, _IntAsDxfCode));
        }
      }

      xrecord.Data = rb;
      return xrecord;
    }

    /// <summary>
    /// Always uses xdata codes. A null _obj throws at GetType. Point2d and Point3d both get 1010
    /// here, unlike the three-argument overload.
    /// </summary>
    public static TypedValue GetTypedValue(object _obj)
    {
      System.Type type = _obj.GetType();
      if (type == typeof(System.String))
      {
        return new TypedValue(1000, (string)_obj);
      }
      if (type == typeof(System.Double))
      {
        return new TypedValue(1040, (double)_obj);
      }
      if (type == typeof(System.Int32))
      {
        return new TypedValue(1070, (int)_obj);
      }
      if (type == typeof(ObjectId))
      {
        return new TypedValue(1005, ((ObjectId)_obj).dtToHandleString());
      }

      if (type == typeof(Point2d))
      {
        return new TypedValue(1010, (Point2d)_obj);
      }
      if (type == typeof(Point3d))
      {
        return new TypedValue(1010, (Point3d)_obj);
      }

      if (type == typeof(LayerTableRecord))
      {
        return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
      }

      // Unlisted types, such as long or float, give a default TypedValue instead of an error.
      return new TypedValue();

    }

    public static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
    {
      // The offset moves only int codes into the xdata range: _IntegerAsDxfCode 70 with _asXData
      // true gives code 1070.
      int off = 0;

      if (_asXData)
      {
        off = 1000;
      }


      System.Type type = _obj.GetType();

      if (type == typeof(System.String))
      {
        if (_asXData)
        {
          return new TypedValue(1000, (string)_obj);
        }
        else
        {
          return new TypedValue(1, (string)_obj);
        }
      }
      // Doubles get 1040 whether or not _asXData is set.
      if (type == typeof(System.Double))
      {
        return new TypedValue(1040, (double)_obj);
      }
      if (type == typeof(System.Int32))
      {

        return new TypedValue(_IntegerAsDxfCode + off, (int)_obj);
      }
      // Int16 and Boolean get the same codes in both modes.
      if (type == typeof(System.Int16))
      {
        return new TypedValue(5003, (System.Int16)_obj);
      }
      if (type == typeof(ObjectId))
      {
        return new TypedValue(1005, ((ObjectId)_obj).dtToHandleString());
      }

      if (type == typeof(Point2d))
      {
        return new TypedValue(1010, (Point2d)_obj);
      }
      if (type == typeof(Point3d))
      {
        return new TypedValue(1011, (Point3d)_obj);
      }

      // A Boolean is carried by the type code alone; the stored value is always -1.
      if (type == typeof(System.Boolean))
      {
        if ((bool)_obj)
        {
          return new TypedValue(5021, -1);

        }
        else
        {
          return new TypedValue(5019, -1);

        }
      }

      if (type == typeof(LayerTableRecord))
      {
        return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
      }

      return new TypedValue();

    }

    /// <summary>
    /// Copies the plot device list into a List&lt;string&gt;, keeping its order.
    /// </summary>
    public static List<string> GetPrinters()
    {

      PlotSettingsValidator psv = PlotSettingsValidator.Current;
      StringCollection coll = psv.GetPlotDeviceList();
      List<string> toReturn = new List<string>();
      for (int i = 0; i < coll.Count; i++)
      {
        toReturn.Add(coll[i]);
      }
      return toReturn;
    }

    public static List<string> GetPlotStyleSheets()
    {

      PlotSettingsValidator psv = PlotSettingsValidator.Current;
      StringCollection coll = psv.GetPlotStyleSheetList();
      List<string> toReturn = new List<string>();
      for (int i = 0; i < coll.Count; i++)
      {
        toReturn.Add(coll[i]);
      }
      return toReturn;
    }

    /// <summary>
    /// The media names depend on the device already set in _ps.
    /// </summary>
    public static List<string> GetCaononicalMediaNames(PlotSettings _ps)
    {

      PlotSettingsValidator psv = PlotSettingsValidator.Current;
      StringCollection coll = psv.GetCanonicalMediaNameList(_ps);
      List<string> toReturn = new List<string>();
      for (int i = 0; i < coll.Count; i++)
      {
        toReturn.Add(coll[i]);
      }
      return toReturn;
    }
  }
}
