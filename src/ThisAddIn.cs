using System;
using Microsoft.Office.Tools.Word;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using static System.Net.Mime.MediaTypeNames;

namespace 格式帮
{
    /// <summary>
    /// Matches EventHandler's signature, so existing EventHandler methods can be bound.
    /// </summary>
    public delegate void ListenerHandler(object sender, EventArgs e);

    /// <summary>
    /// Text is zero, so unset values default to it.
    /// </summary>
    public enum SingleRectangleType
    {
        Text,//文本
        Pic,//图片
        Table,//表格
    }
}
