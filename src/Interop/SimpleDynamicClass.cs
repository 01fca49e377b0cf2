/*
 * Builds a class at runtime from a name-to-type dictionary and holds a List of that class as an
 * untyped object. This lets rows of named values be collected, read back and stored as XML without
 * a compile-time type. Add, ToDictionary and the XML methods all reach the list through
 * reflection, so they depend on the element type built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Reflection.Emit;
using Interop;

namespace Interop
{
  public class SimpleDynamicClass
  {
    private Type _TypeOfElements;

    private object _Daten;
    public object Daten
    {
      get { return _Daten; }
      set { _Daten = value; }
    }

    public SimpleDynamicClass(Dictionary<string, Type> _ToSetProperties)
    {
      // The element type is always named Daten. Each instance defines it in a new dynamic
      // assembly.
      _TypeOfElements = BuildDynamicTypeWithProperties("Daten", _ToSetProperties);

      Type type = typeof(List<>);

      Type subType = type.MakeGenericType(new Type[] { _TypeOfElements });


      ConstructorInfo info = subType.GetConstructor(new Type[] { });
      
      _Daten = info.Invoke(new object[] { });
    }

    public bool Add(Dictionary<string, object> _ToSetPropertyValues)
    {
      try
      {
        object value = Activator.CreateInstance(_TypeOfElements);

        // Each property is set separately and failures are ignored, so an unknown key or a value
        // of the wrong type leaves that property at its default. For example, with an int Count,
        // {"Count": "x"} still adds an element whose Count is 0.
        foreach (KeyValuePair<string, object> pair in _ToSetPropertyValues)
        {
          try
          {
            _TypeOfElements.InvokeMember(pair.Key, BindingFlags.SetProperty, null, value, new object[] { pair.Value });
          }
          catch
          {
          }
        }

        _Daten.GetType().GetMethod("Add").Invoke(_Daten, new object[] { value });

        return true;
      }
      catch
      {
        return false;
      }
    }

    public Dictionary<int, Dictionary<string, object>> ToDictionary()
    {
      Dictionary<int, Dictionary<string, object>> toReturn = new Dictionary<int, Dictionary<string, object>>();

      // GetEnumerator returns a boxed struct. MoveNext and Current are invoked on that same box,
      // so the position carries over from one call to the next.
      MethodInfo info = _Daten.GetType().GetMethod("GetEnumerator");
      object enumerator = info.Invoke(_Daten, null);

      info = enumerator.GetType().GetMethod("MoveNext");
      PropertyInfo property = enumerator.GetType().GetProperty("Current");
      while ((bool)info.Invoke(enumerator, null))
      {
        object element = property.GetValue(enumerator, null);
        Dictionary<string, object> properties = new Dictionary<string, object>();
        foreach (PropertyInfo item in _TypeOfElements.GetProperties())
        {
          properties.Add(item.Name, item.GetValue(element, null));
        }
        // Keys are zero-based positions, taken from the number of rows already added: 0, 1, 2 and
        // so on.
        toReturn.Add(toReturn.Count,properties);
      }

      return toReturn;
    }

    public bool ToXml(string _FileName)
    {
      try
      {
        return Serialize.ToXMLfile(_Daten, _FileName);
      }
      catch
      {
        return false;
      }
    }

    public bool FromXml(string _FileName)
    {
      try
      {
        // The file is read as the current list type, so it must contain a list written for the
        // same property set.
        _Daten = Deserialize.FromXMLfile(_Daten.GetType(),_FileName);

        return true;
      }
      catch 
      {
        return false;
      }
    }

    public static Type BuildDynamicTypeWithProperties(string _TypeName, Dictionary<string, Type> _ToSetProperties)
    {
      return BuildDynamicTypeWithProperties(_TypeName, _ToSetProperties, null);
    }

    public static Type BuildDynamicTypeWithProperties(string _TypeName, Dictionary<string, Type> _ToSetProperties, Type _parentType)
    {


      // Each call defines a fresh assembly, even for the same dictionary, so repeated calls give
      // distinct types that share a name.
      AppDomain domain = Thread.GetDomain();
      AssemblyName assemblyName = new AssemblyName();
      assemblyName.Name = "MyDynamicAssembly";
      AssemblyBuilder assemblyBuilder = domain.DefineDynamicAssembly(
        assemblyName, AssemblyBuilderAccess.RunAndSave);

      ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule(
        assemblyName.Name, assemblyName.Name + ".dll");


      TypeBuilder typeBuilder = (_parentType == null) ?
           moduleBuilder.DefineType("PIDDwgProperties." + _TypeName, TypeAttributes.Public | TypeAttributes.Serializable)
           : moduleBuilder.DefineType("PIDDwgProperties." + _TypeName, TypeAttributes.Public | TypeAttributes.Serializable, _parentType);

      foreach (KeyValuePair<string, Type> pair in _ToSetProperties)
      {

        
      
      
      // Each property is backed by a private field with a leading underscore. For example, key
      // Name of type string gives field _Name and accessors get_Name and set_Name.
      FieldBuilder fieldBuilder = typeBuilder.DefineField("_" + pair.Key, pair.Value, FieldAttributes.Private);
      PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(pair.Key, PropertyAttributes.HasDefault, pair.Value, null);

      var getSetAttr = MethodAttributes.Public | MethodAttributes.SpecialName |
          MethodAttributes.HideBySig;

      var currGetPropMthdBldr = typeBuilder.
          DefineMethod("get_" + pair.Key,
                       getSetAttr,
                       pair.Value,
                       Type.EmptyTypes);

      var currGetIL = currGetPropMthdBldr.GetILGenerator();
      // The getter loads this and the field and returns the value. The setter below stores
      // argument 1 into the same field.
      currGetIL.Emit(OpCodes.Ldarg_0);
      currGetIL.Emit(OpCodes.Ldfld, fieldBuilder);
      currGetIL.Emit(OpCodes.Ret);

      var currSetPropMthdBldr =
          typeBuilder.DefineMethod("set_" + pair.Key,
                                   getSetAttr,
                                   null,
                                   new[] { pair.Value });


      var currSetIL = currSetPropMthdBldr.GetILGenerator();

      currSetIL.Emit(OpCodes.Ldarg_0);
      currSetIL.Emit(OpCodes.Ldarg_1);


      currSetIL.Emit(OpCodes.Stfld, fieldBuilder);
      currSetIL.Emit(OpCodes.Ret);

      propertyBuilder.SetGetMethod(currGetPropMthdBldr);
      propertyBuilder.SetSetMethod(currSetPropMthdBldr);
      }
      // CreateType completes the type. Because no constructor is defined, the type gets a public
      // parameterless one, which Activator.CreateInstance and XML serialization need.
      Type resultType = typeBuilder.CreateType();

      return resultType;
    }
  }
}
