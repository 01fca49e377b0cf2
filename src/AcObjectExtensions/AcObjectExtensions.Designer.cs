namespace AcObjectExtensions
{
  /// <summary>
  /// strongly typed resource class for looking up localized strings and images
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class AcObjectExtensions
  {

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal AcObjectExtensions()
    {
    }

    /// <summary>
    /// the cached ResourceManager instance used by this class
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AcObjectExtensions", typeof(AcObjectExtensions).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    /// <summary>
    /// overrides the current thread's CurrentUICulture for resource lookups
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    /// <summary>
    /// looks up a resource of type System.Drawing.Bitmap
    /// </summary>
    internal static global::System.Drawing.Bitmap cmdIcon
    {
      get
      {
        object obj = ResourceManager.GetObject("cmdIcon", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
      }
    }
  }
}
