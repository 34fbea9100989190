/*
 * Word add-in entry class: when the add-in starts it hands setup to GlobalFunction.UseInit, and
 * shutdown does nothing. It also declares a sender/event-args delegate and an enum of item kinds.
 */
using System;
using Microsoft.Office.Tools.Word;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using static System.Net.Mime.MediaTypeNames;

namespace 格式帮
{
    public delegate void ListenerHandler(object sender, EventArgs e);

    /// <summary>
    /// Kinds of a single rectangular item, per the inline notes: text, picture, table, or
    /// shape/text box.
    /// </summary>
    public enum SingleRectangleType
    {
        Text,//文本
        Pic,//图片
        Table,//表格
        Rect,//图形、文本框
    }

    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // Shared setup runs here, when the add-in's Startup event fires.
            GlobalFunction.UseInit();
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
        }

        #region VSTO 生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// </summary>
        private void InternalStartup()
        {
            // Without this wiring the startup initialization above would never run.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
