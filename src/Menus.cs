/*
 * Builds one popup menu in the host's menu bar whose items run the plugin's commands. It casts the
 * host's COM application object, adds a new popup to the first menu group, and appends items and
 * separators in display order. It then inserts the popup at the end of the menu bar. Each macro
 * string must match a CommandMethod name, followed by a space that acts as Enter to run it.
 */
using System;
using GrxCAD.EditorInput;

namespace MireBex
{
    class Menus
    {
        #region 添加菜单项

        /// <summary>
        /// 添加菜单项
        /// </summary>
        public void AddMenu()
        {
            //定义一个GcadApplication类的变量AcadApp
            GrxCAD.Interop.GcadApplication AcadApp = (GrxCAD.Interop.GcadApplication)GrxCAD.ApplicationServices.Application.AcadApplication;

            //获得文档所有菜单组集合
            //AcadMen:https://help.autodesk.com/view/OARX/2020/CHS/?guid=GUID-1640FBA6-1FDE-43A4-ACDE-3CF180CD24D0
            GrxCAD.Interop.GcadPopupMenu men = AcadApp.MenuGroups.Item(0).Menus.Add("地形图辅助");


            // The index men.Count + 1 always points past the last entry, so each item is appended
            // after the previous one. HelpString is the prompt shown for the highlighted item.
            GrxCAD.Interop.GcadPopupMenuItem pi = men.AddMenuItem(men.Count + 1, "点线矛盾", "PLError ");
            pi.HelpString = "检查地形图点线矛盾";

            pi = men.AddMenuItem(men.Count + 1, "点线重叠", "PLOverlap ");
            pi.HelpString = "检查地形图点线重叠";

            pi = men.AddMenuItem(men.Count + 1, "地物压盖", "FeaatureOverlap ");
            pi.HelpString = "检查地形图地物压盖";

            pi = men.AddMenuItem(men.Count + 1, "节点提取", "pickupPoint ");
            pi.HelpString = "节点提取";

            pi = men.AddMenuItem(men.Count + 1, "等高线裁剪", "Cutdgx ");
            pi.HelpString = "等高线裁剪";

            pi = men.AddMenuItem(men.Count + 1, "过河流道路的等高线裁剪", "Dgxthrorvrd ");
            pi.HelpString = "过河流道路的等高线裁剪";

            pi = men.AddMenuItem(men.Count + 1, "批量插入DOM", "InstDOM ");
            pi.HelpString = "批量插入DOM";

            // Separators split the menu into groups; they are appended the same way with an index.
            men.AddSeparator(men.Count + 1);

            pi = men.AddMenuItem(men.Count + 1, "自动生成图框", "SheetMap ");
            pi.HelpString = "自动生成图框";

            pi = men.AddMenuItem(men.Count + 1, "批量修改图框信息", "BATChange ");
            pi.HelpString = "批量修改图框信息";

            pi = men.AddMenuItem(men.Count + 1, "图层批量删改", "Layercg ");
            pi.HelpString = "图层批量删改";
            pi = men.AddMenuItem(men.Count + 1, "图层属性表", "Attribute ");
            pi.HelpString = "图层属性表";

            men.AddSeparator(men.Count + 1);
            // This label and help text belong to the PtCheck command, whose method is named
            // PointCheck.
            pi = men.AddMenuItem(men.Count + 1, "高程点检查", "PtCheck ");
            pi.HelpString = "检查高程点值与注记是否一致";

            pi = men.AddMenuItem(men.Count + 1, "高程点密度检查", "PtDenck ");
            pi.HelpString = "检查高程点在一定范围内密度";

            pi = men.AddMenuItem(men.Count + 1, "删除内部高程点", "Deletept ");
            pi.HelpString = "删除高程点";

            pi = men.AddMenuItem(men.Count + 1, "等高线分层", "Hierarchy ");
            pi.HelpString = "等高线分层";

            pi = men.AddMenuItem(men.Count + 1, "等高线检查", "CLCheck ");
            pi.HelpString = "等高线检查";

            pi = men.AddMenuItem(men.Count + 1, "等高线高程注记密度检查", "DgxAnnDenck ");
            pi.HelpString = "等高线高程注记检查";

            pi = men.AddMenuItem(men.Count + 1, "等高线缩编", "Dgxsb ");
            pi.HelpString = "等高线缩编";

            pi = men.AddMenuItem(men.Count + 1, "等高线拉线修改", "CLfix ");
            pi.HelpString = "等高线拉线修改";

            men.AddSeparator(men.Count + 1);

            pi = men.AddMenuItem(men.Count + 1, "线连接", "Connect ");
            pi.HelpString = "线连接";

            pi = men.AddMenuItem(men.Count + 1, "检查线自相交", "SelfIntersect ");
            pi.HelpString = "线自相交";

            pi = men.AddMenuItem(men.Count + 1, "检查线线相交", "EachIntersect ");
            pi.HelpString = "线线相交";

            pi = men.AddMenuItem(men.Count + 1, "等高线高程取整", "EleRd ");
            pi.HelpString = "等高线高程取整";

            men.AddSeparator(men.Count + 1);
            // Inserted only after all items are added, at MenuBar.Count + 1, so the popup appears
            // as the last menu.
            men.InsertInMenuBar(AcadApp.MenuBar.Count + 1);
        }
        #endregion


    }
}
