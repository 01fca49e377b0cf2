using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;


namespace AcObjectExtensions.MenuExtensions
{
    /// <summary>
    /// class with static methods for menu extensions
    /// </summary>
    public static class MenuExtensions
    {

        /// <summary>
        /// add an context menu
        /// </summary>
        /// <param name="_mnuItem">Item to add as menuitem</param>
        /// <param name="_AddToItemType">type of objects the menu item to add (ie. typeof(BlockReference))</param>
        public static void ContextMenuInsert(MenuItem _mnuItem, RXClass _AddToItemType)
        {
            // Each call registers a separate extension holding just this one item.
            ContextMenuExtension _cmeS = new ContextMenuExtension();
            _cmeS.MenuItems.Add(_mnuItem);
            // The item shows only on the context menu of objects of _AddToItemType.
            Application.AddObjectContextMenuExtension(_AddToItemType, _cmeS);
        }

        /// <summary>
        /// add an context menu
        /// </summary>
        /// <param name="_mnuItem">Item to add as menuitem</param>
        static public void ContextMenuInsert(MenuItem _mnuItem)
        {
            ContextMenuExtension _cmeS = new ContextMenuExtension();
            _cmeS.MenuItems.Add(_mnuItem);
            // The item goes on the default context menu instead of being tied to one object type.
            Application.AddDefaultContextMenuExtension(_cmeS);
        }
    }

}
