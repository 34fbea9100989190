/*
 * Drives the add-in's format check through Host on the sample paper, given either as its file name
 * or as sample XML edited with string replacements. The tests assert the comment texts the check
 * returns, the bookmarks it leaves on GlobalVariable._document, the row it writes to the SQLite
 * record table, the dialogs shown and the status-bar progress. Mark and the database query read
 * the state left by the most recent check, so each of these assertions must follow its Check call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Xunit;
using 格式帮;

public class CheckTests
{
    /// <summary>
    /// The sample sits in docs beside the assembly that holds Host, and the tests build variants
    /// from it with Replace.
    /// </summary>
    static readonly string Sample = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml"));

    /// <summary>
    /// Gives null when the last checked document has no bookmark of that name.
    /// </summary>
    static string Mark(string name) =>
        GlobalVariable._document.Bookmarks.Cast<Bookmark>().FirstOrDefault(b => b.Name == name)?.Range.Text;

    [Fact]
    public void CheckWritesTheSummaryBookmarksAndTheRecord()
    {
        List<string> comments = Host.Check("sample.xml");
        // Reminders are counted from the output, so the summary line and the record row must agree
        // with that count rather than with a fixed number.
        int reminders = comments.Count(c => c.Contains("→ 提醒"));
        Assert.Equal("基于深度学习的图像识别研究 → 错误数:0\n提醒数:" + reminders + "\n说明:提醒部分的内容请斟酌实际情况修改", comments.Single(c => c.Contains("→ 错误数:")));
        Assert.Contains(comments, c => c.StartsWith("摘要 → 提醒:摘要字数应介于200到800之间"));
        // The names are in ordinal order, as the stub's Bookmarks.Add sorts them, not in document
        // order.
        Assert.Equal(new[] { "参考文献", "摘要", "正文", "目录", "结论", "致谢", "英文摘要" }, GlobalVariable._document.Bookmarks.Cast<Bookmark>().Select(b => b.Name));
        Assert.StartsWith("结论\r本文", Mark("结论"));
        DataRow row = SQliteOperator.QueryDataTable("select * from record").Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "论文.xml", "1", 0L, (long)reminders }, row.ItemArray.Skip(1).Take(4));
        Assert.True((long)row["c_WordCount"] > 0);
    }

    [Fact]
    public void MissingRequiredPartIsTheOnlyFinding()
    {
        // Renaming the conclusion heading makes that part unrecognised. The expected list holds
        // exactly these two comments, so no reminder appears in this case.
        List<string> comments = Host.Check(Sample.Replace(">结论</p>", ">总结</p>"));
        Assert.Equal(new[] {
            "基于深度学习的图像识别研究 → 错误:缺少 结论 或无法识别",
            "基于深度学习的图像识别研究 → 错误数:1\n提醒数:0\n说明:提醒部分的内容请斟酌实际情况修改" }, comments);
        Assert.Null(Mark("结论"));
        Assert.NotNull(Mark("正文"));
    }

    [Fact]
    public void PartsOutOfOrder()
    {
        // The placeholder @ makes a three-step swap: 结论 becomes @, 参考文献 becomes 结论, then @ becomes
        // 参考文献.
        string swapped = Sample.Replace(">结论</p>", ">@</p>").Replace(">参考文献</p>", ">结论</p>").Replace(">@</p>", ">参考文献</p>");
        List<string> comments = Host.Check(swapped);
        Assert.Contains(comments, c => c.StartsWith("结论\r") && c.EndsWith("→ 错误:结论 位置错误，应在第5个位置"));
        Assert.Contains(comments, c => c.StartsWith("参考文献\r") && c.EndsWith("→ 错误:参考文献 位置错误，应在第6个位置"));
        Assert.Equal(2, comments.Count(c => c.Contains("位置错误，应在第")));
    }

    [Fact]
    public void LocatingPartsSkipsTheContentsAndMergesANumberedConclusion()
    {
        // 目录中的 "结论" 与 "第1章 绪论 1" 不算组成部分
        List<string> comments = Host.Check(Sample.Replace("<toc>", "<toc><p>结论</p>"));
        Assert.DoesNotContain(comments, c => c.Contains("位置错误，应在第"));
        Assert.StartsWith("第1章 绪论\r", Mark("正文"));
        Assert.StartsWith("目录\r结论\r第1章", Mark("目录"));
        // 紧随正文、带章号的结论并入正文
        Host.Check(Sample.Replace(">结论</p>", ">第2章 结论</p>"));
        Assert.Null(Mark("结论"));
        Assert.Contains("\r第2章 结论\r本文提出的方法", Mark("正文"));
    }

    [Fact]
    public void WordLimits()
    {
        const string first = "图像识别是计算机视觉的基本问题。";
        Assert.Contains("摘要 → 提醒:摘要字数应介于200到800之间,当前字数110\n", Host.Check("sample.xml"));
        // The replaced first sentence is 16 characters, so the count becomes 110 − 16 + 800 = 894.
        // With 200 characters instead it is 294, which lies within the limits.
        Assert.Contains("摘要 → 提醒:摘要字数应介于200到800之间,当前字数894\n", Host.Check(Sample.Replace(first, new string('字', 800))));
        Assert.DoesNotContain(Host.Check(Sample.Replace(first, new string('字', 200))), c => c.Contains("字数"));
    }

    [Fact]
    public void CommentsOfEarlierRunsAndOfOtherAuthors()
    {
        List<string> first = Host.Check("sample.xml");
        int dialogs = Host.Dialogs.Count;
        // A second check by the same user yields the same comments and no dialog, so the earlier
        // run's comments are replaced without asking.
        Globals.ThisAddIn.Press("格式检查");
        Assert.Equal(first, Host.Comments());
        Assert.Equal(dialogs, Host.Dialogs.Count);
        Globals.ThisAddIn.Press("清除批注");
        Assert.Empty(Host.Comments());

        Document document = Globals.ThisAddIn.Application.ActiveDocument;
        Globals.ThisAddIn.Application.UserName = "导师";
        document.Comments.Add(document.Paragraphs[3].Range, "请修改");
        // Answers each prompt about keeping other users' comments, so the reviewer's comment
        // survives both checks and is the only one added to the first run's list.
        Host.Reply = DialogResult.Yes;
        Globals.ThisAddIn.Press("格式检查");
        Globals.ThisAddIn.Press("格式检查");
        Assert.Equal(new[] { "清除注释: 文章中存在其他用户的注释，是否保留这些注释？\n", "清除注释: 文章中存在其他用户的注释，是否保留这些注释？\n" }, Host.Dialogs.Skip(dialogs));
        Assert.Equal(first.Count + 1, Host.Comments().Count);
        Assert.Contains(Host.Comments(), c => c.EndsWith("→ 请修改"));
        Globals.ThisAddIn.Press("清除批注");
        Assert.Equal("导师", document.Comments.Cast<Comment>().Single().Contact.Name);
    }

    [Fact]
    public void StatusBarShowsProgressAtMostOnceASecond()
    {
        GlobalVariable._wordApplication = new Microsoft.Office.Interop.Word.Application();
        GlobalVariable.programStartTime = DateTime.Now.AddSeconds(-2.5);
        GlobalVariable.programRunTime = 0;
        GlobalVariable.completion = 0;
        SystemOperator.UpdateProgress("结构解析", 37);
        // 2.5 s elapsed shows as 2s, and 37% of 20 cells fills 7 of them.
        Assert.Equal("正在检查[▮▮▮▮▮▮▮．．．．．．．．．．．．．]37.0%  已用时:2s", GlobalVariable._wordApplication.StatusBar);
        // A second update within the same second raises completion to 38 but leaves the status bar
        // at 37.0%.
        SystemOperator.UpdateProgress("结构解析", 1);
        Assert.Equal(38, GlobalVariable.completion);
        Assert.Contains("37.0%", GlobalVariable._wordApplication.StatusBar);
    }
}
