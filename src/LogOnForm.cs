/*
 * Logs a user in by looking up the entered account and password in the server's Tbl_Users table
 * through MySQL, then stores the account, password and licence date in the local SQLite store.
 * Only a matching row stores anything; a wrong pair clears the password box and keeps the form
 * open.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace 格式帮
{
    public partial class LogOnForm : Form
    {
        public LogOnForm()
        {
            InitializeComponent();
        }

        private void LogOn_Click(object sender, EventArgs e)
        {
            // An empty account or password stops here, before any connection is opened.
            if (idtext.Text.Length == 0 || passwdtext.Text.Length == 0)
            {
                MessageBox.Show("请输入账号和密码！");
                return;
            }
            string sql = "select c_Licence from Tbl_Users where c_UserID=@userid and c_Password=@password;";

            MySqlConnection conn = new MySqlConnection(GlobalFunction.ServerConnection);

            try
            {
                conn.Open();
                MySqlCommand command = conn.CreateCommand();
                command.CommandText = sql;
                command.Parameters.AddWithValue("@userid", idtext.Text);
                command.Parameters.AddWithValue("@password", passwdtext.Text);
                // ExecuteScalar gives c_Licence from the first matching row, or null when no row
                // matches the account and password.
                object licence = command.ExecuteScalar();
                if (licence == null)
                {
                    MessageBox.Show("账号或密码错误，请重新输入！");
                    passwdtext.Clear();
                    return;
                }
                //保存用户和授权日期，UseInit 据此判断是否登录
                SQliteOperator.SqlExec("delete from user");
                // Each table is emptied before its insert, so it keeps only the latest login's
                // row.
                SQliteOperator.SqlExec("insert into user values(?, ?)", idtext.Text, passwdtext.Text);
                SQliteOperator.SqlExec("delete from logonstate");
                // The licence value is stored as yyyy-MM-dd text.
                SQliteOperator.SqlExec("insert into logonstate values(?)", Convert.ToDateTime(licence).ToString("yyyy-MM-dd"));
                MessageBox.Show("登录成功！");
                this.Close();
            }
            catch (MySqlException)
            {
                // Only MySqlException is caught here, such as a server that cannot be reached.
                MessageBox.Show("登录失败，请检查网络状况！");
            }
            finally
            {
                // Runs on every path, including the early return for a wrong password.
                conn.Close();
            }
        }
    }
}
