// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
// The application object keeps the menus the plug-in builds; zooming is display only.
using System;
using System.Collections.Generic;

namespace GrxCAD.Interop
{
    public enum GcadMenuItemType { gcMenuItem = 0, gcMenuSeparator = 1 }

    public class GcadApplication
    {
        public GcadMenuGroups MenuGroups { get; } = new GcadMenuGroups();
        public GcadMenuBar MenuBar { get; } = new GcadMenuBar();
        public void ZoomExtents() { }
        public void ZoomPrevious() { }
    }

    public class GcadMenuGroups
    {
        readonly List<GcadMenuGroup> groups = new List<GcadMenuGroup> { new GcadMenuGroup() };
        /// <summary>
        /// Item converts its argument with Convert.ToInt32, so only numeric indexes work in this
        /// stub. The real collection's Item also accepts a menu group name as a string, which this
        /// stub cannot convert.
        /// </summary>
        public GcadMenuGroup Item(object index) => groups[Convert.ToInt32(index)];
    }

    public class GcadMenuGroup
    {
        public GcadPopupMenus Menus { get; } = new GcadPopupMenus();
    }

    public class GcadPopupMenus
    {
        readonly List<GcadPopupMenu> menus = new List<GcadPopupMenu>();
        public GcadPopupMenu Add(string menuName)
        {
            var menu = new GcadPopupMenu(menuName);
            menus.Add(menu);
            return menu;
        }
    }

    public class GcadMenuBar
    {
        internal readonly List<GcadPopupMenu> menus = new List<GcadPopupMenu>();
        public int Count => menus.Count;
        public GcadPopupMenu Item(object index) => menus[Convert.ToInt32(index)];
    }

    public class GcadPopupMenu
    {
        readonly List<GcadPopupMenuItem> items = new List<GcadPopupMenuItem>();
        internal GcadPopupMenu(string name) { Name = name; }
        public string Name { get; }
        public int Count => items.Count;
        public GcadPopupMenuItem Item(object index) => items[Convert.ToInt32(index)];

        public GcadPopupMenuItem AddMenuItem(object index, string label, string macro) =>
            Insert(index, new GcadPopupMenuItem { Label = label, Macro = macro, Type = GcadMenuItemType.gcMenuItem });

        public GcadPopupMenuItem AddSeparator(object index) => Insert(index, new GcadPopupMenuItem { Type = GcadMenuItemType.gcMenuSeparator });

        /// <summary>Puts the menu in the menu bar at the index (past the end: last).</summary>
        public void InsertInMenuBar(object index)
        {
            var bar = ((GcadApplication)ApplicationServices.Application.AcadApplication).MenuBar.menus;
            bar.Insert(Math.Min(Convert.ToInt32(index), bar.Count), this);
        }

        GcadPopupMenuItem Insert(object index, GcadPopupMenuItem item)
        {
            items.Insert(Math.Min(Convert.ToInt32(index), items.Count), item);
            return item;
        }
    }

    public class GcadPopupMenuItem
    {
        public string Label { get; internal set; }
        public string Macro { get; internal set; }
        public string HelpString { get; set; }
        public GcadMenuItemType Type { get; internal set; }
    }
}
