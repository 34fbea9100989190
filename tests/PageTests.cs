using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using 格式帮;

public class PageTests
{
    static readonly string Sample = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml"));

    /// <summary>Runs one page check on the document; gives the queued comments as "anchor text → comment".</summary>
    static List<string> Run(string xml, Action check)
    {
        Host.Fresh();
        Host.Start(xml);
        GlobalVariable.Initialize();
        PageChecker.Init();
        check();
        return GlobalVariable.comments.Select(c => c.Item1.Text.Trim() + " → " + c.Item2).ToList();
    }

    const string Header = "<header><p Alignment=\"wdAlignParagraphCenter\" Font.Size=\"9\">示例大学</p><p/></header>";

    [Fact]
    public void FormatCheckWritesTheHeaderComment()
    {
        var comments = Host.Check(Sample.Replace("Font.Size=\"9\">示例大学", "Font.Size=\"12\">示例大学"));
        Assert.Contains(comments, c => c.StartsWith("基于深度学习的图像识别研究 → 页眉:") && c.Contains("字体大小不对,请设置为小五"));
    }

    [Fact]
    public void DocumentFollowingTheTemplateGetsNoPageComment()
    {
        Assert.Empty(Run(Sample, PageChecker.Check));
        Assert.Equal(0, GlobalVariable.pageErrorCount);
    }

    [Fact]
    public void PaperSettingOffInOneSectionGivesOneCommentThere()
    {
        var comments = Run("<document><section><p>摘要</p></section><section PageSetup.Orientation=\"wdOrientLandscape\""
            + " PageSetup.PageWidth=\"841.9\" PageSetup.PageHeight=\"595.3\" PageSetup.LeftMargin=\"60\"><p>第1章 绪论</p></section></document>",
            PageChecker.CheckPaperSetting);
        var comment = Assert.Single(comments);
        Assert.StartsWith("第1章 绪论 → 错误:纸张方向应为纵向", comment);
        Assert.Contains("纸张宽度错误", comment);
        Assert.Contains("纸张高度错误", comment);
        Assert.Contains("左边距错误，应为3.17厘米", comment);
        Assert.Equal(1, GlobalVariable.pageErrorCount);
    }

    [Fact]
    public void BlankPageBetweenTwoPartsIsReported()
    {
        // page 2 holds an empty paragraph; page 3 is the one a page break before a new-page section leaves
        var comments = Run("<document><section><p>摘要</p><pagebreak/><p/><pagebreak/></section>"
            + "<section><p>第1章 绪论</p></section></document>", PageChecker.PageEmptyCheck);
        Assert.Equal(new[] { " → 错误:第2页为空白页，请删除\n", "第1章 绪论 → 错误:第3页为空白页，请删除\n" }, comments);
        Assert.Equal(2, GlobalVariable.pageErrorCount);

        // a page with only a floating picture is not blank
        Assert.Empty(Run(Host.Doc("<p>摘要</p><pagebreak/><p><shape Width=\"50\" Height=\"50\"/></p><pagebreak/><p>第1章 绪论</p>"),
            PageChecker.PageEmptyCheck));
    }

    [Fact]
    public void HeaderInWrongFontOrSizeIsReportedOncePerSection()
    {
        var comments = Run("<document><section>" + Header.Replace("Font.Size=\"9\"", "Font.Size=\"12\" Font.NameFarEast=\"黑体\"")
            + "<p>摘要</p><p>图像识别</p></section><section>" + Header + "<p>第1章 绪论</p></section></document>", PageChecker.CheckHeader);
        var comment = Assert.Single(comments);
        Assert.StartsWith("摘要 → 页眉:", comment);
        Assert.Contains("中文字体设置为宋体", comment);
        Assert.Contains("字体大小不对,请设置为小五", comment);
        Assert.Equal(1, GlobalVariable.pageErrorCount);
    }

    [Fact]
    public void FooterNotAPageNumberInTheTemplatesFormIsReported()
    {
        var comments = Run("<document><section><footer><p Alignment=\"wdAlignParagraphLeft\" Font.Size=\"9\">第1页</p></footer><p>摘要</p></section>"
            + "<section><footer><p Alignment=\"wdAlignParagraphCenter\" Font.Size=\"9\">2</p></footer><p>第1章 绪论</p></section></document>",
            PageChecker.CheckFooter);
        var comment = Assert.Single(comments);
        Assert.StartsWith("摘要 → 页脚:\n错误:页脚应为页码，形如1\n", comment);
        Assert.Contains("对齐不对,请设置为居中", comment);
        Assert.Equal(1, GlobalVariable.pageErrorCount);
    }
}
