using System.Data;
using Xunit;
using 格式帮;

public class StartTests
{
    [Fact]
    public void InitializeLoadsTheTemplateAndTheActiveDocument()
    {
        Host.Fresh();
        Host.Start("sample.xml");
        Assert.True(GlobalVariable.Initialize());
        Assert.Equal("论文.xml", GlobalVariable._document.Name);
        Assert.Equal("格式帮", GlobalVariable.PluginName);
        Assert.Equal(9, GlobalVariable.table_component.Rows.Count);
        Assert.Single(GlobalVariable.table_page.Rows);
        Assert.Matches(GlobalVariable.patternTitle0, "第1章绪论");
        Assert.Matches(GlobalVariable.patternFormula, "L=-∑ylog(p)(1.1)");
        Assert.StartsWith("基于深度学习", GlobalVariable._range.Paragraphs.First.Range.Text);
    }
}
