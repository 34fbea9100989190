namespace 格式帮
{
    partial class LogOnForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogOnForm));
            this.label1 = new System.Windows.Forms.Label();
            this.idtext = new System.Windows.Forms.TextBox();
            this.passwd = new System.Windows.Forms.Label();
            this.passwdtext = new System.Windows.Forms.TextBox();
            this.LogOn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(43, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 19);
            this.label1.TabIndex = 3;
            this.label1.Text = "账号：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // idtext
            // 
            this.idtext.Location = new System.Drawing.Point(130, 21);
            this.idtext.Name = "idtext";
            this.idtext.Size = new System.Drawing.Size(156, 21);
            this.idtext.TabIndex = 0;
            // 
            // passwd
            // 
            this.passwd.Location = new System.Drawing.Point(43, 59);
            this.passwd.Name = "passwd";
            this.passwd.Size = new System.Drawing.Size(72, 19);
            this.passwd.TabIndex = 4;
            this.passwd.Text = "密码：";
            this.passwd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // passwdtext
            // 
            this.passwdtext.Location = new System.Drawing.Point(130, 57);
            this.passwdtext.Name = "passwdtext";
            this.passwdtext.PasswordChar = '*';
            this.passwdtext.Size = new System.Drawing.Size(156, 21);
            this.passwdtext.TabIndex = 1;
            // 
            // LogOn
            // 
            this.LogOn.Location = new System.Drawing.Point(117, 96);
            this.LogOn.Name = "LogOn";
            this.LogOn.Size = new System.Drawing.Size(75, 23);
            this.LogOn.TabIndex = 2;
            this.LogOn.Text = "登录";
            this.LogOn.UseVisualStyleBackColor = true;
            this.LogOn.Click += new System.EventHandler(this.LogOn_Click);
            // 
            // LogOnForm
            // 
            this.AcceptButton = this.LogOn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 140);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.idtext);
            this.Controls.Add(this.passwd);
            this.Controls.Add(this.passwdtext);
            this.Controls.Add(this.LogOn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LogOnForm";
            this.Text = "格式帮";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox idtext;
        private System.Windows.Forms.Label passwd;
        private System.Windows.Forms.TextBox passwdtext;
        private System.Windows.Forms.Button LogOn;
    }
}
