/*
 * Lets a user change their password: the caller sets userid and oldpwd before showing the form,
 * Load puts userid into the read-only account box, and OK checks the entries in order, clearing
 * every password box on the first failure, then writes the new password with a parameterized
 * update keyed on userid.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;

namespace 格式帮
{
    public partial class ChangePasswordForm : Form
    {
        /// <summary>
        /// Set before the form loads; it is both displayed and used as the update key.
        /// </summary>
        public string userid = "";
        /// <summary>
        /// Compared as plain text with the typed old password.
        /// </summary>
        public string oldpwd = "";

        public ChangePasswordForm()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if (oldpasswdtext.Text != oldpwd)
            {
                MessageBox.Show("旧密码错误，请重新输入！");
                ClearAll();
                return;
            }
            if (newpasswdtext.Text != newpasswdtext2.Text)
            {
                MessageBox.Show("两次密码输入不一致，请重新输入！");
                ClearAll();
                return;
            }
            // Length counts characters, so 5 fails while 6 and 16 pass.
            if (newpasswdtext.Text.Length < 6 || newpasswdtext.Text.Length > 16)
            {
                MessageBox.Show("新密码长度应在6-16位之间，请重新输入！");
                ClearAll();
                return;
            }
            if (oldpasswdtext.Text == newpasswdtext.Text)
            {
                MessageBox.Show("新密码与旧密码相同，请重新输入！");
                ClearAll();
                return;
            }
            // The pattern matches tabs and line breaks as well as spaces.
            if (Regex.IsMatch(newpasswdtext.Text, @"\s"))
            {
                MessageBox.Show("密码不允许有空格，请重新输入！");
                ClearAll();
                return;
            }
            string sql = "update Tbl_Users set c_Password=@password where c_UserID=@userid;";

            // Created outside try so finally can close it even if Open throws.
            MySqlConnection conn = new MySqlConnection(GlobalFunction.ServerConnection);

            try
            {
                conn.Open();
                MySqlCommand command = conn.CreateCommand();
                command.CommandText = sql;
                command.Parameters.AddWithValue("@password", newpasswdtext.Text);
                command.Parameters.AddWithValue("@userid", userid);

                command.ExecuteNonQuery();
                MessageBox.Show("修改成功，重新登录后即可使用！");
                // The form closes only after a successful update.
                this.Close();
            }
            catch (MySqlException)
            {
                // Only MySqlException is caught here; other exceptions leave this handler.
                MessageBox.Show("修改失败，请检查网络状况！");
            }
            finally
            {
                conn.Close();
            }
        }

        private void ChangePasswordForm_Load(object sender, EventArgs e)
        {
            id.Text = userid;
        }

        private void ClearAll()
        {
            oldpasswdtext.Clear();
            newpasswdtext.Clear();
            newpasswdtext2.Clear();
        }
    }
}
