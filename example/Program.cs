// The example host: plays Word's part and no more. It opens the document named on the command
// line in the Word stand-in, hands the add-in its Application and starts it, presses the ribbon
// buttons named after the document, then prints every comment with the text it is anchored to.
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Word;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: example.exe <document.xml> [格式检查|清除批注|修改密码 ...]");
            return 2;
        }
        Application application = new Application();
        application.Documents.Open(args[0]);
        格式帮.ThisAddIn addIn = new 格式帮.ThisAddIn(new ApplicationFactory(application));
        addIn.Start();
        foreach (string label in args.Skip(1))
        {
            addIn.Ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => g.Items)
                .First(b => b.Label == label).PerformClick();
        }
        foreach (Comment comment in application.ActiveDocument.Comments)
        {
            Console.WriteLine("[" + comment.Scope.Text.Trim() + "] " + comment.Author + ":\n  " + comment.Range.Text.Trim().Replace("\n", "\n  "));
        }
        addIn.Stop();
        return 0;
    }
}
