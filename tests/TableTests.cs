using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using 格式帮;

public class TableTests
{
    const string Chapter2 = "<p OutlineLevel=\"wdOutlineLevel1\" Alignment=\"wdAlignParagraphCenter\" Font.NameFarEast=\"黑体\" Font.Size=\"16\">第2章 方法</p>";

    /// <summary>A title paragraph (none when null) and a table of one row per cell text.</summary>
    static string T(string title, params string[] cells) =>
        (title == null ? "" : "<p>" + title + "</p>") + "<table>" + string.Concat(cells.Select(c => "<tr><tc><p>" + c + "</p></tc></tr>")) + "</table>";

    /// <summary>The sample thesis with its 表1.1 (title and table) replaced by these blocks.</summary>
    static string Thesis(string body) =>
        Regex.Replace(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml")),
            "<p Alignment=\"wdAlignParagraphCenter\">表1\\.1 实验参数</p>.*?</table>", body, RegexOptions.Singleline);

    /// <summary>Runs the table check alone on the document; its comments as "anchor text without blanks → comment".</summary>
    static List<string> Run(string document)
    {
        Host.Fresh();
        Host.Start(document);
        GlobalVariable.Initialize();
        SystemOperator.Initialize();
        int before = GlobalVariable.comments.Count;
        TableChecker.Check();
        return GlobalVariable.comments.Skip(before).Select(c => Regex.Replace(c.Item1.Text, @"[\s\a]", "") + " → " + c.Item2).ToList();
    }

    [Fact]
    public void TheFormatCheckCommentsOnATableWithABlankLineBeforeIt()
    {
        List<string> comments = Host.Check(Thesis("<p>表1.1 参数</p><p/>" + T(null, "参数")));
        Assert.Contains(comments, c => c.StartsWith("参数") && c.EndsWith(" → 错误:表题缺失或表题和表格间存在空行\n"));
    }

    [Fact]
    public void TablesAreNumberedByChapter()
    {
        List<string> comments = Run(Thesis(T("表1.1 参数", "a") + T("表1.2 结果", "b") + Chapter2 + T("表2.1 数据", "c") + T("表2.3 对比", "d")));
        Assert.Equal(new[] { "表2.3对比 → 错误:表题序号有误,该表在第2章第2个位置,请更正,如误报，请核实上一条是否缺少表题或表题写法错误\n" }, comments);
        Assert.Equal(1, GlobalVariable.tableErrorCount);
    }

    [Fact]
    public void ChaptersAreKnownByTheirNumber()
    {
        // 第1章 starts at position 2, the number of the next chapter; two-digit and Chinese numbers
        List<string> comments = Run(Host.Doc("<p>a</p>" + Chapter2.Replace("第2章", "第1章") + T("表1.1 参数", "a") + Chapter2 + T("表2.1 数据", "b")
            + Chapter2.Replace("第2章", "第10章") + T("表10.1 结果", "c") + Chapter2.Replace("第2章", "第十一章") + T("表11.1 对比", "d")));
        Assert.Empty(comments);
    }

    [Fact]
    public void ContinuedAndLayoutTablesKeepTheCount()
    {
        // 续表1.1 on the next page repeats 表1.1; the borderless layout table is not counted
        List<string> comments = Run(Thesis(T("表1.1 参数", "a") + "<pagebreak/>" + T("续表1.1 参数", "b")
            + "<p>布局</p><table Borders=\"wdLineStyleNone\"><tr><tc><p>c</p></tc></tr></table>" + T("表1.2 结果", "d")));
        Assert.Empty(comments);
    }

    [Fact]
    public void TheTitleIsTheParagraphRightBeforeTheTable()
    {
        // body text before the table, a blank line between title and table, a title without the space
        List<string> comments = Run(Thesis(T(null, "a") + "<p>表1.2 结果</p><p/>" + T(null, "b") + T("表1.3结果", "c")));
        Assert.Equal(3, comments.Count);
        Assert.StartsWith("a → 提醒:表题格式不对", comments[0]);
        Assert.Equal("b → 错误:表题缺失或表题和表格间存在空行\n", comments[1]);
        Assert.Equal("表1.3结果 → 错误:表题序号与表题间应留空格", comments[2]);
        Assert.Equal(2, GlobalVariable.tableErrorCount);
    }

    [Fact]
    public void TitleAndTableStayOnOnePage()
    {
        // the title ends the page before its table, and the table runs over a page break: one comment, two errors
        List<string> comments = Run(Thesis(T("表1.1 参数<pagebreak/>", "a<pagebreak/>", "b")));
        Assert.Equal(new[] { "ab → 错误:表题与表格应位于同一页\n错误:表格跨页，如表格不能在一页打印，可采用续表的形式移入下一页\n" }, comments);
        Assert.Equal(2, GlobalVariable.tableErrorCount);
    }
}
