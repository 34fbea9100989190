using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Xunit;
using 格式帮;

public class PictureTests
{
    const string Pic = "<p Alignment=\"wdAlignParagraphCenter\"><pic Width=\"226.8\" Height=\"170.1\"/></p>";

    static string P(string text) => "<p Alignment=\"wdAlignParagraphCenter\">" + text + "</p>";

    /// <summary>The sample thesis with these blocks in place of its picture's caption 图1.1.</summary>
    static string Sample(string blocks) =>
        File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml")).Replace(P("图1.1 网络结构"), blocks);

    /// <summary>Runs the picture check alone; gives its comments as "anchor text → comment".</summary>
    static List<string> CheckPictures(string xml)
    {
        Host.Fresh();
        Host.Start(xml);
        GlobalVariable.Initialize();
        SystemOperator.Initialize();
        PicTureChecker.Check();
        return GlobalVariable.comments.Select(c => c.Item1.Text.Trim() + " → " + c.Item2).ToList();
    }

    [Fact]
    public void TheFormatCheckReportsACaptionWithNoSpace()
    {
        Assert.Contains("图1.1网络结构 → 错误:图序和图题间应空1个中文字距，请检查\n", Host.Check(Sample(P("图1.1网络结构"))));
    }

    [Fact]
    public void CaptionNumberAndSpace()
    {
        List<string> comments = CheckPictures(Sample(P("图1.1 网络结构") + Pic + P("图2.1 训练曲线") + Pic + P("图1.3损失")));
        Assert.Equal(new[]
        {
            "图2.1 训练曲线 → 错误:图序错误，该图在第1章的第2位置，图序应采用1.2 ,如误报，请核实上一条是否为插入图片或图题写法错误\n",
            "图1.3损失 → 错误:图序和图题间应空1个中文字距，请检查\n",
        }, comments);
    }

    [Fact]
    public void CaptionPlacement()
    {
        List<string> comments = CheckPictures(Sample(
            "<pagebreak/>" + P("图1.1 下一页") +
            Pic + Pic + P("图1.2 两图一题") +
            Pic + Pic + P("(a) 原图 (b) 结果") + P("图1.3 子图") +
            Pic + "<p>如图所示。</p>" + P("图1.4 隔段")));
        Assert.Equal(new[]
        {
            "图1.1 下一页 → 错误:图题与图不能跨页，请检查\n",
            "图1.2 两图一题 → 提醒:图片数与图题数不符，请检查\n",
            "图1.4 隔段 → 错误:缺少图片或图片与图题之间有其他段落，请检查\n",
        }, comments);
    }

    [Fact]
    public void HeaderPictureSize()
    {
        // 页眉插图 is 3 cm × 1 cm; Word keeps the size in points: 85 pt × 28.4 pt is that size.
        Host.Fresh();
        Host.Start(Host.Doc("<header><p><shape Width=\"85\" Height=\"28.4\"/>页眉<shape Width=\"100\" Height=\"28.4\"/></p></header><p>正文</p>"));
        GlobalVariable.Initialize();
        Range header = GlobalVariable._document.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
        PageChecker.CheckHeaderPicture(header, header);
        Assert.Equal(new[] { "错误:图片宽度不符号要求，应为3厘米\n" }, GlobalVariable.comments.Select(c => c.Item2));
    }
}
