/*
 * Shows a fixed-size dialog with a title, one centred line of text and one button that opens url
 * and then closes the dialog. Callers set Header, Message, ButtonOk and url on the public fields
 * before showing the dialog, because OnLoad copies them into the window once.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace 格式帮
{
    /// <summary>
    /// 提示框：Header 为标题，Message 为内容，按钮 ButtonOk 打开 url
    /// </summary>
    public class MessageBoxForForChk : Form
    {
        public string Message = "";
        public string Header = "";
        public string ButtonOk = "";
        public string url = "";
        private Label message = new Label();
        private Button OK = new Button();

        public MessageBoxForForChk()
        {
            this.message.Location = new Point(12, 20);
            this.message.Size = new Size(300, 40);
            this.message.TextAlign = ContentAlignment.MiddleCenter;
            this.OK.Location = new Point(117, 72);
            this.OK.Size = new Size(90, 23);
            this.OK.Click += new EventHandler(this.OK_Click);
            this.AcceptButton = this.OK;
            this.ClientSize = new Size(324, 110);
            this.Controls.Add(this.message);
            this.Controls.Add(this.OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The values are copied at load rather than in the constructor, so changes to the
            // fields made after construction still appear. Changes made after the form has loaded
            // do not.
            this.Text = Header;
            this.message.Text = Message;
            this.OK.Text = ButtonOk;
            base.OnLoad(e);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // When Process.Start(url) throws Win32Exception, url is handed to xdg-open instead. If
            // that also throws, Close is not reached.
            try { Process.Start(url); }
            catch (Win32Exception) { Process.Start("xdg-open", url); }
            this.Close();
        }
    }
}
