/*
 * Click handlers for the ribbon's three buttons: run the format check, clear comments, and open
 * the password dialog for the logged-in user.
 */
using System.Data;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace 格式帮
{
    public partial class Ribbon
    {
        //格式检查
        private void CheckButton_Click(object sender, RibbonControlEventArgs e)
        {
            // UseInit is called only when IsAvailable is false. The check stops if UseInit also
            // fails.
            if (!GlobalVariable.IsAvailable && !GlobalFunction.UseInit()) return;
            if (!GlobalVariable.Initialize())
            {
                MessageBox.Show("未能读取文档，请先打开要检查的论文", GlobalVariable.PluginName);
                return;
            }
            //缺少必需的组成部分时只写入结构错误
            if (!SystemOperator.Initialize())
            {
                // The checkers run only when SystemOperator.Initialize returns false, and always
                // in this order.
                PageChecker.Check();
                StyleChecker.Check();
                PicTureChecker.Check();
                TableChecker.Check();
                ReferenceChecker.Check();
                SpacialChecker.Check();
            }
            // Runs in both cases, after the checkers when they have run.
            SystemOperator.AddCommentToDocument();
        }

        //清除批注
        private void ClearButton_Click(object sender, RibbonControlEventArgs e)
        {
            // Core variables are loaded first, because clearing does not go through the Initialize
            // steps that the check uses.
            GlobalVariable.LoadCoreVar();
            SystemOperator.DeleteComment(false);
        }

        //修改密码
        private void ChangePasswordButton_Click(object sender, RibbonControlEventArgs e)
        {
            // Reads the row that LogOnForm saves at login. Null means the user table is empty, so
            // nobody has logged in.
            DataRow user = SQliteOperator.QueryDataRow("select * from user");
            if (user == null)
            {
                MessageBox.Show("请先登录", GlobalVariable.PluginName);
                return;
            }
            ChangePasswordForm changePasswordForm = new ChangePasswordForm();
            changePasswordForm.userid = user["c_UserID"].ToString();
            changePasswordForm.oldpwd = user["c_Password"].ToString();
            changePasswordForm.StartPosition = FormStartPosition.CenterScreen;
            changePasswordForm.ShowDialog();
        }
    }
}
