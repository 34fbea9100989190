namespace 格式帮
{
    partial class ChangePasswordForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            this.newpasswd2 = new System.Windows.Forms.Label();
            this.newpasswd = new System.Windows.Forms.Label();
            this.newpasswdtext2 = new System.Windows.Forms.TextBox();
            this.newpasswdtext = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.oldpasswd = new System.Windows.Forms.Label();
            this.oldpasswdtext = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.id = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // newpasswd2
            // 
            this.newpasswd2.Location = new System.Drawing.Point(12, 129);
            this.newpasswd2.Name = "newpasswd2";
            this.newpasswd2.Size = new System.Drawing.Size(103, 19);
            this.newpasswd2.TabIndex = 9;
            this.newpasswd2.Text = "再次输入密码：";
            this.newpasswd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // newpasswd
            // 
            this.newpasswd.Location = new System.Drawing.Point(43, 96);
            this.newpasswd.Name = "newpasswd";
            this.newpasswd.Size = new System.Drawing.Size(72, 19);
            this.newpasswd.TabIndex = 8;
            this.newpasswd.Text = "新密码：";
            this.newpasswd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // newpasswdtext2
            // 
            this.newpasswdtext2.Location = new System.Drawing.Point(130, 127);
            this.newpasswdtext2.Name = "newpasswdtext2";
            this.newpasswdtext2.PasswordChar = '*';
            this.newpasswdtext2.Size = new System.Drawing.Size(156, 21);
            this.newpasswdtext2.TabIndex = 7;
            // 
            // newpasswdtext
            // 
            this.newpasswdtext.Location = new System.Drawing.Point(130, 94);
            this.newpasswdtext.Name = "newpasswdtext";
            this.newpasswdtext.PasswordChar = '*';
            this.newpasswdtext.Size = new System.Drawing.Size(156, 21);
            this.newpasswdtext.TabIndex = 6;
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(117, 162);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 8;
            this.OK.Text = "确认";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // oldpasswd
            // 
            this.oldpasswd.Location = new System.Drawing.Point(43, 59);
            this.oldpasswd.Name = "oldpasswd";
            this.oldpasswd.Size = new System.Drawing.Size(72, 19);
            this.oldpasswd.TabIndex = 11;
            this.oldpasswd.Text = "旧密码：";
            this.oldpasswd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // oldpasswdtext
            // 
            this.oldpasswdtext.Location = new System.Drawing.Point(130, 57);
            this.oldpasswdtext.Name = "oldpasswdtext";
            this.oldpasswdtext.PasswordChar = '*';
            this.oldpasswdtext.Size = new System.Drawing.Size(156, 21);
            this.oldpasswdtext.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(43, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 19);
            this.label1.TabIndex = 13;
            this.label1.Text = "当前账号：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // id
            // 
            this.id.Location = new System.Drawing.Point(130, 21);
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Size = new System.Drawing.Size(156, 21);
            this.id.TabIndex = 10;
            this.id.TabStop = false;
            // 
            // ChangePasswordForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 206);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.id);
            this.Controls.Add(this.oldpasswd);
            this.Controls.Add(this.oldpasswdtext);
            this.Controls.Add(this.newpasswd2);
            this.Controls.Add(this.newpasswd);
            this.Controls.Add(this.newpasswdtext2);
            this.Controls.Add(this.newpasswdtext);
            this.Controls.Add(this.OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChangePasswordForm";
            this.Text = "格式帮";
            this.Load += new System.EventHandler(this.ChangePasswordForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label newpasswd2;
        private System.Windows.Forms.Label newpasswd;
        private System.Windows.Forms.TextBox newpasswdtext2;
        private System.Windows.Forms.TextBox newpasswdtext;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Label oldpasswd;
        private System.Windows.Forms.TextBox oldpasswdtext;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox id;
    }
}
