// The style check: the sample thesis with one fault of each kind, each with its own message,
// and the same thesis mended, with none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using 格式帮;

public class StyleTests
{
    /// <summary>The sample thesis with the faults (bad) or with them mended.</summary>
    static string Sample(bool bad)
    {
        string B(string good, string wrong) => bad ? wrong : good;
        string h = "Alignment=\"wdAlignParagraphLeft\" Font.NameFarEast=\"黑体\" Font.Size=", b = "<p Font.Size=\"12\" CharacterUnitFirstLineIndent=\"2\"";
        return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml"))
            .Replace("Font.NameFarEast=\"黑体\" Font.Size=\"16\">第1章", B("Font.NameFarEast=\"黑体\" Font.Size=\"16\">", "Font.Size=\"14\">") + "第1章")
            .Replace("wdOutlineLevel2\" " + h + "\"14\">1.1 研究背景</p>", "wdOutlineLevel" + B("2", "3") + "\" " + h + "\"14\">1.1 研究背景</p>"
                + "<p OutlineLevel=\"wdOutlineLevel3\" " + h + "\"12\">1.1.1 网络结构" + B("", "：") + "</p>"
                + "<p OutlineLevel=\"wdOutlineLevel2\" " + h + "\"14\">1." + B("2", "3") + " 研究内容</p>")
            .Replace(">卷积神经网络由", B(">", ">  ") + "卷积神经网络由")
            .Replace(b + ">实验参数", b + " LineSpacingRule=\"" + B("wdLineSpaceSingle", "wdLineSpace1pt5") + "\">2018年起实施新标准</p>" + b + ">实验参数")
            .Replace("<p Font.Size=\"12\">1.1 研究背景 1", "<p Font.Size=\"" + B("12", "14") + "\">1.1 研究背景 1")
            .Replace("卷积神经网络</p>", "卷积神经网络" + B("", "；目标检测；迁移学习；数据增强") + "</p>")
            .Replace("Key words: image recognition; deep learning; convolutional neural network", B("Key words: a; b; c", ""))
            .Replace(" CharacterUnitFirstLineIndent=\"2\">本文提出", B(" CharacterUnitFirstLineIndent=\"2\">", ">") + "本文提出")
            .Replace("\">学习率", B("\">", "\" Font.NameFarEast=\"黑体\">") + "学习率")
            .Replace("\">0.01", B("\">", "\" Font.Size=\"12\">") + "0.01");
    }

    /// <summary>The style check alone: its comments as "anchor text → comment".</summary>
    static List<string> Style(string xml)
    {
        Host.Fresh();
        Host.Start(xml);
        GlobalVariable.Initialize();
        SystemOperator.Initialize();
        StyleChecker.Check();
        return GlobalVariable.comments.Select(c => c.Item1.Text.Trim() + " → " + c.Item2).ToList();
    }

    static readonly Lazy<List<string>> Bad = new Lazy<List<string>>(() => Style(Sample(true)));

    static string Font(string want, string now) => "错误:检测到此段中文字体设置不对,请使用菜单栏的“字体”将此段整体的中文字体设置为" + want + "，当前是: " + now + "\n";

    /// <summary>The one comment on the paragraph (or table, or catalog) whose text starts so.</summary>
    static string At(string anchor)
    {
        string c = Assert.Single(Bad.Value, x => x.StartsWith(anchor));
        return c.Substring(c.IndexOf(" → ") + 3);
    }

    static readonly string Table = "\"学习率\"\n" + Font("宋体", "黑体") + "\"0.01\"\n错误:字体大小不对,请设置为五号\n";

    [Fact]
    public void FormatCheckCommentsTheFaultsOfStyle()
    {
        List<string> comments = Host.Check(Sample(true));
        Assert.Contains("第1章 绪论 → " + Font("黑体", "宋体") + "错误:字体大小不对,请设置为三号\n", comments);
        Assert.Contains(comments, c => c.StartsWith("参数") && c.EndsWith(" → " + Table));
    }

    [Fact]
    public void MendedThesisGetsNoStyleComment() => Assert.Empty(Style(Sample(false)));

    [Fact]
    public void MainBodyTitles()
    {
        Assert.Equal(Font("黑体", "宋体") + "错误:字体大小不对,请设置为三号\n", At("第1章 绪论"));
        Assert.Equal("错误:二级节标题应采用大纲2级\n", At("1.1 研究背景"));
        Assert.Equal("错误:标题结尾不应有标点符号，请检查\n", At("1.1.1 网络结构："));
        Assert.Equal("错误:节序号错误，应为“1.2”，请更正。如误报，请核实上一条标题写法是否有错误\n", At("1.3 研究内容"));
    }

    [Fact]
    public void ASectionNumberShorterThanTheExpectedOne()
    {
        string h = "<p OutlineLevel=\"wdOutlineLevel1\" Alignment=\"wdAlignParagraphCenter\" Font.NameFarEast=\"黑体\" Font.Size=\"16\">";
        string s = "<p OutlineLevel=\"wdOutlineLevel2\" Alignment=\"wdAlignParagraphLeft\" Font.NameFarEast=\"黑体\" Font.Size=\"14\">";
        List<string> comments = Style(Host.Doc(string.Concat(Enumerable.Range(1, 10).Select(i => h + "第" + i + "章 内容</p>"))
            + string.Concat(Enumerable.Range(1, 9).Select(i => s + "10." + i + " 内容</p>")) + s + "1.1 a</p>"));
        Assert.Contains("1.1 a → 错误:节序号错误，应为“10.10”，请更正。如误报，请核实上一条标题写法是否有错误\n", comments);
    }

    [Fact]
    public void MainBodyTextAndAYearThatIsNoSectionNumber()
    {
        Assert.Equal("错误:检测到正文部分段落开头有空格，请用首行缩进代替\n", At("卷积神经网络由"));
        // read as body text (单倍行距), not as section 20.18 (向左对齐, 黑体 四号, 大纲2级)
        Assert.Equal("错误:行间距类型不对,请设置为单倍行距\n", At("2018年起实施新标准"));
    }

    [Fact]
    public void CatalogEntry() => Assert.Equal("\"1.1研究背景1\"\n错误:字体大小不对,请设置为小四\n", At("目录"));

    [Fact]
    public void Abstracts()
    {
        Assert.Equal("错误:关键词应设置为3-5个单词或专业术语，之间用；分开\n", At("关键词"));
        Assert.Equal("错误:关键词缺失，请补充后重新检查\n", At("Abstract"));
    }

    [Fact]
    public void Conclusion() => Assert.Equal("错误:首行缩进错误，应为2字符。是否设置的单位为非字符的单位？\n", At("本文提出"));

    [Fact]
    public void TableTextMakesOneCommentOnTheTable() => Assert.Equal(Table, At("参数"));

    [Fact]
    public void StrikeThroughDoubleStrikeThroughAndHidden()
    {
        string p = "<p Font.Size=\"12\" CharacterUnitFirstLineIndent=\"2\" ";
        List<string> comments = Style(Host.Doc("<p OutlineLevel=\"wdOutlineLevel1\" Alignment=\"wdAlignParagraphCenter\" Font.NameFarEast=\"黑体\" Font.Size=\"16\">第1章 绪论</p>"
            + p + "Font.StrikeThrough=\"-1\">单删除线</p>" + p + "Font.DoubleStrikeThrough=\"-1\">双删除线</p>" + p + "Font.Hidden=\"-1\">隐藏<r Font.Bold=\"-1\">加粗</r></p>"));
        Assert.Contains("单删除线 → 错误:字体删除线设置不对 \n", comments);
        Assert.Contains("双删除线 → 错误:字体删除线设置不对 \n", comments);
        Assert.Contains("隐藏加粗 → 错误:字体隐藏设置不对 \n", comments);
    }
}
