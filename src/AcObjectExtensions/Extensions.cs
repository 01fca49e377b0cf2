using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;


namespace AcObjectExtensions
{
  /// <summary>
  /// extension methods for AutoCAD objects
  /// </summary>
  public static class Extensions
  {
    /// <summary>
    /// the handle of the object as text
    /// </summary>
    public static string dtToHandleString(this ObjectId _id)
    {
      return _id.Handle.ToString();
    }

    /// <summary>
    /// asks for the keywords "Ja" and "Nein"
    /// </summary>
    /// <param name="_Message">question</param>
    /// <param name="_DefaultYes">true: "Ja" is the default answer, false: "Nein"</param>
    public static PromptResult dtGetYesNo(this Editor _ed, string _Message, bool _DefaultYes)
    {
      PromptKeywordOptions pko = new PromptKeywordOptions(_Message);
      pko.Keywords.Add("Ja");
      pko.Keywords.Add("Nein");
      pko.Keywords.Default = _DefaultYes ? "Ja" : "Nein";
      return _ed.GetKeywords(pko);
    }
  }
}
