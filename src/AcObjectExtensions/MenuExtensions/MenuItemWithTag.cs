using System;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;



namespace AcObjectExtensions.MenuExtensions
{

    /// <summary>
    /// extended MenuItem with Tag
    /// </summary>
    public class MenuItemWithTag : MenuItem
    {
        /// <summary>
        /// Built once in the constructor, so every click hands out the same name and tag. A later
        /// change of the item text does not change e.Name.
        /// </summary>
        private readonly MenuItemWithTagEventArgs _cea;

        /// <summary>
        /// eventarguments for new event
        /// </summary>
        public class MenuItemWithTagEventArgs : EventArgs
        {
            public readonly string Name;
            public readonly object Tag;

            public MenuItemWithTagEventArgs(string _Name, object Tag)
            {
                this.Name = _Name;
                this.Tag = Tag;
            }
        }

        /// <summary>
        /// new delegate to raise new event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void OnClickEvent(object sender, MenuItemWithTagEventArgs e);
        private OnClickEvent m_OnClick;

        /// <summary>
        /// Explicit accessors over a private delegate let iAcContextMenu_Click invoke all
        /// subscribers directly.
        /// </summary>
        public event OnClickEvent OnClick
        {
            add { m_OnClick += value; }
            remove { m_OnClick -= value; }
        }




        /// <summary>
        /// create a new meny whith tag not added to another meny
        /// </summary>
        /// <param name="_Name">Name of item displayed in the menu</param>
        /// <param name="_Tag">Tag object that can containt information like command name and Parameters or the store name o objects</param>
        /// <param name="_Event">Event callback that is activated when click the item</param>
        public MenuItemWithTag(string _Name, object _Tag, OnClickEvent _Event)
            : base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            this.OnClick += new OnClickEvent(_Event);
            // AutoCAD's plain Click is forwarded to OnClick so that handlers receive the tag.
            this.Click += new EventHandler(iAcContextMenu_Click);
        }

        /// <summary>
        /// create a new meny whith tag added to the owner meny
        /// </summary>
        /// <param name="_Owner">AutoCAD Menu Item that wantet to has the addon(submenu)</param>
        /// <param name="_Name">Name of item displayed in the menu</param>
        /// <param name="_Tag">Tag object that can containt information like command name and Parameters or the store name o objects</param>
        /// <param name="_Event">Event callback that is activated when click the item</param>
        public MenuItemWithTag(MenuItem _Owner, string _Name, object _Tag, OnClickEvent _Event)
            : base(_Name)
        {
            this._cea = new MenuItemWithTagEventArgs(_Name, _Tag);
            this.OnClick += new OnClickEvent(_Event);
            // The item registers itself as a submenu entry of _Owner, so the caller must not add
            // it a second time.
            _Owner.MenuItems.Add(this);
            this.Click += new EventHandler(iAcContextMenu_Click);
        }

        void iAcContextMenu_Click(object sender, EventArgs e)
        {
            // All OnClick handlers run with the menu item that raised Click as sender.
            m_OnClick(sender, _cea);
        }
    }
}
