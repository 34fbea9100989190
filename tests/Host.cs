// Test helpers: Word (the stand-in) with the add-in started as the host starts it, the log-on
// done through the add-in's own form with an account the tests make on the local MariaDB, and
// the dialogs answered by a Windows Forms timer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Word;
using MySql.Data.MySqlClient;
using 格式帮;
using Application = Microsoft.Office.Interop.Word.Application;

static class Host
{
    public const string Account = "tester", Password = "secret1";

    /// <summary>Every dialog shown since Answer began: its title and its message or text.</summary>
    public static List<string> Dialogs = new List<string>();

    /// <summary>The answer given to message boxes (OK, Yes, No …).</summary>
    public static DialogResult Reply = DialogResult.OK;

    /// <summary>What the log-on form is given.</summary>
    public static string LogOnAccount = Account, LogOnPassword = Password;

    static Timer timer;

    /// <summary>Runs SQL on the product's server through the add-in's own setting.</summary>
    public static int Server(string sql, params object[] values)
    {
        using (MySqlConnection conn = new MySqlConnection(GlobalFunction.ServerConnection))
        {
            conn.Open();
            MySqlCommand command = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@" + i, values[i]);
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>A fresh start: the template database as shipped, nobody logged on, and the test account on the server.</summary>
    public static void Fresh(string licence = "2099-12-31")
    {
        File.Delete(SQliteOperator.dataBasePath);
        GlobalVariable.isLogOn = GlobalVariable.IsAvailable = false;
        Server("replace into Tbl_Users values(@0, @1, @2)", Account, Password, licence);
        Reply = DialogResult.OK;
        LogOnAccount = Account; LogOnPassword = Password;
        Answer();
    }

    /// <summary>Drives a form that is not a message box (default: the log-on form gets LogOnAccount and LogOnPassword); the form is closed after.</summary>
    public static Action<Form> Drive;

    public static void LogOn(Form form)
    {
        Field(form, "idtext").Text = LogOnAccount;
        Field(form, "passwdtext").Text = LogOnPassword;
        ((Button)Field(form, "LogOn")).PerformClick();
    }

    /// <summary>Starts answering dialogs: message boxes get Reply, the update prompt has 前往更新 pressed, other forms go to Drive.</summary>
    public static void Answer()
    {
        Dialogs.Clear();
        Drive = LogOn;
        if (timer != null) return;
        timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (form == null || form.Tag as string == "answered") return;
            form.Tag = "answered";
            Dialogs.Add(form.Text + ": " + MessageOf(form));
            if (form.GetType().DeclaringType == typeof(MessageBox))
                form.DialogResult = Reply;
            else if (form is MessageBoxForForChk)
                form.Controls.OfType<Button>().Single().PerformClick();
            else
                form.BeginInvoke(new Action(() => { Drive(form); if (!form.IsDisposed) form.Close(); }));
        };
        timer.Start();
    }

    public static Control Field(Form form, string name) => form.Controls.Find(name, true)[0];

    static string MessageOf(Form form)
    {
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (text != null) return (string)text.GetValue(form);
        return string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)) + (form is MessageBoxForForChk m ? " " + m.url : "");
    }

    /// <summary>Opens the document (a file in docs/ or XML text) in Word and starts the add-in as the host does.</summary>
    public static ThisAddIn Start(string document)
    {
        Application application = new Application();
        if (!document.TrimStart().StartsWith("<"))
            document = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", document));
        string folder = Path.Combine(Path.GetTempPath(), "格式帮-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "论文.xml");
        File.WriteAllText(path, document);
        application.Documents.Open(path);
        ThisAddIn addIn = new ThisAddIn(new ApplicationFactory(application));
        addIn.Start();
        return addIn;
    }

    /// <summary>Presses a ribbon button.</summary>
    public static void Press(this ThisAddIn addIn, string label) =>
        addIn.Ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => g.Items).First(b => b.Label == label).PerformClick();

    /// <summary>Logs on, opens the document and runs the format check; gives the comments as "anchor text → comment".</summary>
    public static List<string> Check(string document)
    {
        Fresh();
        ThisAddIn addIn = Start(document);
        addIn.Press("格式检查");
        return Comments();
    }

    public static List<string> Comments() =>
        Globals.ThisAddIn.Application.ActiveDocument.Comments.Cast<Comment>().Select(c => c.Scope.Text.Trim() + " → " + c.Range.Text).ToList();

    /// <summary>A document of one section with these body blocks.</summary>
    public static string Doc(string body) => "<document><section>" + body + "</section></document>";
}
