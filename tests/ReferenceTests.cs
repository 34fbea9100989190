using System.Collections.Generic;
using System.Linq;
using Xunit;
using 格式帮;

public class ReferenceTests
{
    const string J = "张三, 李四. 图像识别方法研究[J]. 计算机学报, 2020, 43(5): 1-10.";

    /// <summary>Runs the reference check alone on a body paragraph, the reference title and these entries; gives its comments as "entry → comment".</summary>
    static List<string> Refs(string body, params string[] entries)
    {
        Host.Fresh();
        Host.Start(Host.Doc("<p>" + body + "</p><p>参考文献</p>" + string.Concat(entries.Select(e => e.StartsWith("<") ? e : "<p>" + e + "</p>"))));
        GlobalVariable.Initialize();
        SystemOperator.Initialize();
        int n = GlobalVariable.comments.Count;
        ReferenceChecker.Check();
        return GlobalVariable.comments.Skip(n).Select(c => c.Item1.Text.Trim() + " → " + c.Item2).ToList();
    }

    static string Of(List<string> comments, string entry) => string.Concat(comments.Where(c => c.Contains(entry)));

    [Fact]
    public void FormatCheckReportsACitationWithNoEntry()
    {
        string sample = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Host).Assembly.Location), "docs", "sample.xml")).Replace("准确率<r>[2]</r>", "准确率<r>[2,3]</r>");
        List<string> comments = Host.Check(sample);
        Assert.Contains(comments, c => c.StartsWith("本文提出的方法") && c.Contains("错误:序号3参考文献缺失"));
        Assert.DoesNotContain(comments, c => c.StartsWith("[") && (c.Contains("序号") || c.Contains("符号") || c.Contains("页码")));
    }

    [Fact]
    public void CorrectEntriesOfEveryTypeCitedInOrderGetNoComment()
    {
        List<string> comments = Refs("见[1]、[2,3]与【4-6】，另见[7-9]。",
            "[1] " + J,
            "[2] 赵六. 图像识别算法研究[D]. 北京: 北京理工大学, 2019.",
            "[3] 王五. 深度学习[M]. 北京: 科学出版社, 2019: 20-30.",
            "[4] 孙七. 卷积网络综述[C]//周八, 吴九. 视觉会议论文集. 上海: 上海大学出版社, 2018: 5-9.",
            "[5] 李四. 人工智能发展迅速[N]. 人民日报, 2020-03-01(5).",
            "[6] 张三. 一种图像识别装置: CN123456789A[P]. 2019-05-01.",
            "[7] 王五. 图像识别技术报告[R]. 北京: 中国科学院, 2018.",
            "[8] 国家标准化管理委员会. 信息与文献 参考文献著录规则: GB/T 7714-2015[S]. 北京: 中国标准出版社, 2015.",
            "[9] 萧钰. 出版业信息化迈入快车道[EB/OL]. (2001-12-19)[2002-04-15]. http://www.creader.com/news/20011219.html.");
        Assert.Empty(comments);
        Assert.Equal(0, GlobalVariable.referenceErrorCount);
    }

    [Fact]
    public void NumbersMustBeThereAndInOrderTypedOrListed()
    {
        List<string> comments = Refs("见[1-4]。",
            "[1] " + J,
            "<p ListFormat.ListString=\"[2]\">王五. 深度学习[M]. 北京: 科学出版社, 2019: 20-30.</p>",
            "[4] 赵六. 图像识别算法研究[D]. 北京: 北京理工大学, 2019.",
            "王五. 图像识别技术报告[R]. 北京: 中国科学院, 2018.");
        Assert.Equal(2, comments.Count);
        Assert.Contains("错误:序号顺序不对", Of(comments, "[4] 赵六"));
        Assert.Contains("错误:序号有误", Of(comments, "王五. 图像识别技术报告"));
        Assert.Equal(2, GlobalVariable.referenceErrorCount);
    }

    [Fact]
    public void RepeatedEntryNamesTheFirst()
    {
        List<string> comments = Refs("见[1,2]。", "[1] " + J, "[2] " + J);
        Assert.Equal(new[] { "[2] " + J + " → 错误:该参考文献与1重复，请检查\n" }, comments);
    }

    [Fact]
    public void PunctuationFullWidthAndSpacing()
    {
        List<string> comments = Refs("见[1,2]。",
            "[1] 赵六. 图像识别算法研究[D]. 北京：北京理工大学, 2019.",
            "[2] 张三,李四. 图像识别方法研究[J]. 计算机学报, 2020, 43(5): 1-10.");
        // the full-width colon is reported once; the entry's type check sees it restored
        Assert.EndsWith("→ 错误:存在全角符号 '：' 请改为 半角符号+空格 的形式\n", Of(comments, "[1]"));
        Assert.EndsWith("→ 错误:半角符号 ',' 后面应有且仅有一个空格,且前面不应有空格\n", Of(comments, "[2]"));
        Assert.Equal(2, GlobalVariable.referenceErrorCount);
    }

    [Fact]
    public void TypeChecksGetTheirPartsAndAnEntryNeedsATypeMark()
    {
        List<string> comments = Refs("见[1-4]。",
            "[1] 张三, 李四. 图像识别方法研究[J]. 计算机学报, 2020, 43(5).",
            "[2] 赵六. 图像识别算法研究[D]. 北京: 北京理工大学, 19.",
            "[3] 李四. 人工智能发展迅速[N]. 人民日报, 2020年3月1日(5).",
            "[4] 张三, 李四. 图像识别方法研究. 计算机学报, 2020, 43(5): 1-10.");
        Assert.Contains("提醒:缺少':'号+起止页码", Of(comments, "[1]"));
        Assert.Contains("错误:应有发表年份且年份为4位数字", Of(comments, "[2]"));
        Assert.Contains("错误:出版年月日(版次) 格式不对", Of(comments, "[3]"));
        Assert.EndsWith("→ 错误:未找到文献类型标识，如[J]、[M]、[D]、[EB/OL]，请检查\n", Of(comments, "[4]"));
    }

    [Fact]
    public void CitationsInFirstUseOrderWithEntriesAndMathIntervalsLeftAlone()
    {
        List<string> comments = Refs("见[1]与[3]，区间[0,1]。</p><p>又见[2]、[3]与【5】，取x∈[0,1]。",
            "[1] " + J,
            "[2] 王五. 深度学习[M]. 北京: 科学出版社, 2019: 20-30.",
            "[3] 赵六. 图像识别算法研究[D]. 北京: 北京理工大学, 2019.");
        Assert.Equal(new[] { "又见[2]、[3]与【5】，取x∈[0,1]。 → 错误:序号2的参考文献首次引用顺序不对，参考文献应按在正文中首次引用的先后顺序编号\n错误:序号5参考文献缺失，请检查\n" }, comments);
        Assert.Equal(2, GlobalVariable.referenceErrorCount);
    }
}
