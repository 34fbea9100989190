using System.Windows.Forms;
using Xunit;
using 格式帮;

/// <summary>Log on (LogOnForm, shown by UseInit) and change password (the ribbon's 修改密码).</summary>
public class LogOnTests
{
    static object Local(string sql) => SQliteOperator.QueryDataRow(sql)?[0];

    static void Account(string id, string password, string licence) =>
        Host.Server("replace into Tbl_Users values(@0, @1, @2)", id, password, licence);

    [Fact]
    public void LogOnStoresTheUserAndTheLicence()
    {
        Host.Fresh();
        Host.Start("sample.xml");
        Assert.Contains("登录成功", Host.Dialogs[2]);
        Assert.Equal(Host.Account, Local("select c_UserID from user"));
        Assert.Equal("2099-12-31", Local("select licence from logonstate"));
        Assert.True(GlobalFunction.UseInit());
        Assert.True(GlobalVariable.IsAvailable);
    }

    [Fact]
    public void LogOnRefusals()
    {
        Host.Fresh();
        Host.LogOnPassword = "wrong";
        Assert.False(GlobalFunction.UseInit());
        Assert.Contains("账号或密码错误", Host.Dialogs[2]);
        Host.LogOnPassword = "";
        GlobalFunction.UseInit();
        Assert.Contains("请输入账号和密码", Host.Dialogs[5]);
        Host.LogOnPassword = Host.Password;
        ServerTests.WithSetting(ServerTests.ClosedPort, () => GlobalFunction.UseInit());
        Assert.Contains("登录失败，请检查网络状况！", Host.Dialogs[8]);
        Assert.Null(Local("select * from user"));
        Assert.Null(Local("select * from logonstate"));

        Account("expired", "secret2", "2000-01-01");
        Host.LogOnAccount = "expired"; Host.LogOnPassword = "secret2";
        Host.Dialogs.Clear();
        Assert.False(GlobalFunction.UseInit());
        Assert.Contains("登录成功", Host.Dialogs[2]);
        Assert.Equal("2000-01-01", Local("select licence from logonstate"));
        Assert.False(GlobalFunction.UseInit());
        Assert.False(GlobalVariable.IsAvailable);
    }

    static void ChangePassword(string old, string new1, string new2) => Host.Drive = form =>
    {
        if (form is LogOnForm) { Host.LogOn(form); return; }
        Host.Field(form, "oldpasswdtext").Text = old;
        Host.Field(form, "newpasswdtext").Text = new1;
        Host.Field(form, "newpasswdtext2").Text = new2;
        ((Button)Host.Field(form, "OK")).PerformClick();
    };

    [Fact]
    public void ChangePasswordUpdatesTheAccount()
    {
        Host.Fresh();
        Account("changer", "oldpass1", "2099-12-31");
        Host.LogOnAccount = "changer"; Host.LogOnPassword = "oldpass1";
        ThisAddIn addIn = Host.Start("sample.xml");
        ChangePassword("oldpass1", "newpass1", "newpass1");
        Host.Dialogs.Clear();
        addIn.Press("修改密码");
        Assert.Contains("changer", Host.Dialogs[0]);
        Assert.Contains("修改成功", Host.Dialogs[1]);

        Host.Fresh();
        Host.LogOnAccount = "changer"; Host.LogOnPassword = "newpass1";
        GlobalFunction.UseInit();
        Assert.Equal("changer", Local("select c_UserID from user"));
    }

    [Fact]
    public void ChangePasswordRefusals()
    {
        Host.Fresh();
        ThisAddIn addIn = Host.Start("sample.xml");
        string[][] cases =
        {
            new[] { "bad", "newpass1", "newpass1", "旧密码错误" },
            new[] { Host.Password, "newpass1", "newpass2", "两次密码输入不一致" },
            new[] { Host.Password, "short", "short", "新密码长度应在6-16位之间" },
            new[] { Host.Password, Host.Password, Host.Password, "新密码与旧密码相同" },
            new[] { Host.Password, "new pass1", "new pass1", "密码不允许有空格" },
        };
        foreach (string[] c in cases)
        {
            ChangePassword(c[0], c[1], c[2]);
            Host.Dialogs.Clear();
            addIn.Press("修改密码");
            Assert.Contains(c[3], Host.Dialogs[1]);
        }

        SQliteOperator.SqlExec("delete from user");
        Host.Dialogs.Clear();
        addIn.Press("修改密码");
        Assert.Equal("格式帮: 请先登录", Host.Dialogs[0]);
    }
}
