using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using 格式帮;

/// <summary>The start: the template's version checked with the product's server (its own row T3 here).</summary>
public class ServerTests
{
    static void Row(string version, int availability, int localPlugin = 0, int loginFunc = 1) =>
        Host.Server("replace into Tbl_Template values('T3', '测试模板', @0, @1, @2, '测试插件', @3)", version, availability, localPlugin, loginFunc);

    /// <summary>Points the add-in's setting at another server for the action, then back.</summary>
    public static void WithSetting(string connection, Action action)
    {
        Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(GlobalFunction).Assembly.Location);
        string shipped = config.AppSettings.Settings["ServerConnection"].Value;
        config.AppSettings.Settings["ServerConnection"].Value = connection;
        config.Save();
        try { action(); }
        finally { config.AppSettings.Settings["ServerConnection"].Value = shipped; config.Save(); }
    }

    public const string ClosedPort = "server=127.0.0.1;port=1;user=forchk;password=forchk;database=db_ForChk;SslMode=Disabled;";

    [Fact]
    public void StartFindsTheVersionCurrentAndAsksToLogOn()
    {
        Host.Fresh();
        Host.Drive = form => { };
        Host.Start("sample.xml");
        Assert.Equal(2, Host.Dialogs.Count);
        Assert.Contains("请先登录", Host.Dialogs[0]);
        Assert.Contains("账号", Host.Dialogs[1]);
        Assert.False(GlobalVariable.IsAvailable);
    }

    [Fact]
    public void CheckLatestVersionAnswers()
    {
        Host.Fresh();
        GlobalVariable.TemplateID = "T3";
        GlobalVariable.version = "1.0.0";
        Row("1.0.0", 2);
        Assert.Equal(1, GlobalFunction.CheckLatestVersion());
        Row("1.1.0", 2);
        Assert.Equal(2, GlobalFunction.CheckLatestVersion());
        Row("1.1.0", 3);
        Assert.Equal(3, GlobalFunction.CheckLatestVersion());
        Row("1.0.0", 4);
        Assert.Equal(4, GlobalFunction.CheckLatestVersion());
        Assert.Equal("格式帮", SQliteOperator.QueryDataRow("select * from version")["c_PluginName"]);
        Assert.False(GlobalVariable.isLogOn);

        Row("1.0.0", 1, localPlugin: 1, loginFunc: 0);
        Assert.Equal(1, GlobalFunction.CheckLatestVersion());
        Assert.Equal("测试插件", SQliteOperator.QueryDataRow("select * from version")["c_PluginName"]);
        Assert.True(GlobalVariable.isLogOn);
        GlobalVariable.PluginName = "格式帮";

        WithSetting(ClosedPort, () => Assert.Equal(0, GlobalFunction.CheckLatestVersion()));
    }

    [Fact]
    public void UseInitPromptsForUpdatesAndStops()
    {
        Host.Fresh();
        SQliteOperator.SqlExec("update version set c_TemplateID = 'T3'");
        Host.Drive = form => { };
        string opened = Path.GetTempFileName(), browser = opened + ".sh";
        File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
        Process.Start("chmod", "+x " + browser).WaitForExit();
        Environment.SetEnvironmentVariable("BROWSER", browser);

        Row("2.0.0", 2);
        Assert.False(GlobalFunction.UseInit());
        Assert.Equal("格式帮: 检测到新版本,是否前往更新？ 前往更新 http://127.0.0.1:8001/packages/?name=T3.zip", Host.Dialogs[0]);
        Assert.Contains("请先登录", Host.Dialogs[1]);
        for (int i = 0; i < 100 && File.ReadAllText(opened) == ""; i++) Thread.Sleep(100);
        Assert.Equal("http://127.0.0.1:8001/packages/?name=T3.zip\n", File.ReadAllText(opened));

        Host.Dialogs.Clear();
        Row("2.0.0", 3);
        Assert.False(GlobalFunction.UseInit());
        Assert.Contains("检测到新版本，请更新后使用", Host.Dialogs.Single());

        Host.Dialogs.Clear();
        Row("1.0.0", 4);
        Assert.False(GlobalFunction.UseInit());
        Assert.Equal("格式帮: 当前软件不可用", Host.Dialogs.Single());

        Host.Dialogs.Clear();
        WithSetting(ClosedPort, () => Assert.False(GlobalFunction.UseInit()));
        Assert.Contains("请先登录", Host.Dialogs[0]);

        Host.Dialogs.Clear();
        Row("1.0.0", 1, loginFunc: 0);
        Assert.True(GlobalFunction.UseInit());
        Assert.Empty(Host.Dialogs);
        Assert.True(GlobalVariable.IsAvailable);
    }
}
