/*
 * Checks page-level formatting of the active document against template rows: page setup per
 * section, blank pages, and each section's primary header and footer. Check calls Init first,
 * because the other checks read the pageSetting, headerStyle and footerStyle rows it caches, and
 * then runs the four checks in a fixed order. Problems are written with SystemOperator.AddComment.
 * GlobalVariable.pageErrorCount rises once per commented section or blank page, not once per
 * problem.
 */
using System;
using System.Data;
using Microsoft.Office.Interop.Word;
namespace 格式帮
{
    /// <summary>
    /// PageChecker 包括页眉，页脚，断页，空白页，以及它们各自的样式
    /// </summary>
    static partial class PageChecker
    {
        /// <summary>
        /// Share of the progress bar given to the blank-page check. Each paragraph advances the bar
        /// by this value divided by classRunMaxStep.
        /// </summary>
        public static float classRunTimePercent = 10;
        /// <summary>
        /// PageEmptyCheck sets this to the paragraph count before its loop, so the steps add up to
        /// classRunTimePercent.
        /// </summary>
        public static int classRunMaxStep;
        //页面设置
        public static DataRow pageSetting;
        //页眉样式
        public static DataRow headerStyle;
        //页脚样式
        public static DataRow footerStyle;

        /// <summary>
        /// 初始化所用到的一些样式
        /// </summary>
        public static void Init()
        {
            // Only the first row of table_page is used. Select(...)[0] throws
            // IndexOutOfRangeException when the template has no 页眉 or 页脚 row, and Check then stops
            // before any check runs.
            pageSetting = GlobalVariable.table_page.Rows[0];
            headerStyle = GlobalVariable.table_style.Select("c_StyleName='页眉'")[0];
            footerStyle = GlobalVariable.table_style.Select("c_StyleName='页脚'")[0];
        }

        /// <summary>
        /// 页面错误检测入口
        /// </summary>
        /// 包含了页面设置错误、页眉错误、页脚错误、断页空白页错误
        public static void Check()
        {
            Init();
            CheckPaperSetting();
            PageEmptyCheck();
            CheckHeader();
            CheckFooter();
        }
        //纸张大小都是A4，左右装订
        public static void CheckPaperSetting()
        {
            foreach (Section execSection in GlobalVariable._document.Sections)
            {
                // Gathers every mismatch of this section so they become one comment on the
                // section's range.
                string errorContent = "";
                //纸张大小
                float actuPageWidth = execSection.PageSetup.PageWidth;
                // Template values are in centimetres and are converted with CentimetersToPoints
                // before being compared with PageSetup's points. For example, a 21 cm width
                // becomes about 595.3 points. FloatCompare decides whether the two values match.
                float myPageWidth = float.Parse(pageSetting["c_PageWidth"].ToString());
                float actuPageHeight = execSection.PageSetup.PageHeight;
                float myPageHeight = float.Parse(pageSetting["c_PageHeight"].ToString());
                //边距
                float actuTopMargin = execSection.PageSetup.TopMargin;
                float myTopMargin = float.Parse(pageSetting["c_TopMargin"].ToString());
                float actuBottomMargin = execSection.PageSetup.BottomMargin;
                float myBottomMargin = float.Parse(pageSetting["c_BottomMargin"].ToString());
                float actuLeftMargin = execSection.PageSetup.LeftMargin;
                float myLeftMargin = float.Parse(pageSetting["c_LeftMargin"].ToString());
                float actuRightMargin = execSection.PageSetup.RightMargin;
                float myRightMargin = float.Parse(pageSetting["c_RightMargin"].ToString());
                //特殊布局，换页布局
                float actuGutter = execSection.PageSetup.Gutter;
                float myGutter = float.Parse(pageSetting["c_Gutter"].ToString());
                //页眉页脚边距
                float actuheaderDistance = execSection.PageSetup.HeaderDistance;
                float myheaderDistance = float.Parse(pageSetting["c_HeaderDistance"].ToString());
                float actufooterDistance = execSection.PageSetup.FooterDistance;
                float myfooterDistance = float.Parse(pageSetting["c_FooterDistance"].ToString());
                //布局，横向，纵向
                if (execSection.PageSetup.Orientation == WdOrientation.wdOrientLandscape && pageSetting["c_Orientation"].ToString() == "纵向")
                {
                    // Orientation is flagged only when the section contradicts the template.
                    // Template text other than 纵向 or 横向 never gives an error.
                    errorContent += "错误:纸张方向应为纵向\n";
                }
                else if (execSection.PageSetup.Orientation == WdOrientation.wdOrientPortrait && pageSetting["c_Orientation"].ToString() == "横向")
                {
                    errorContent += "错误:纸张方向应为横向\n";
                }
                //判断纸张大小
                if (!GlobalFunction.FloatCompare(actuPageWidth,GlobalVariable._wordApplication.CentimetersToPoints(myPageWidth)))
                {
                    errorContent += "错误:纸张宽度错误，应为" + (myPageWidth).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuPageHeight, GlobalVariable._wordApplication.CentimetersToPoints(myPageHeight)))
                {
                    errorContent += "错误:纸张高度错误，应为" + (myPageHeight).ToString() + "厘米\n";
                }
                //判断边距
                if (!GlobalFunction.FloatCompare(actuTopMargin,GlobalVariable._wordApplication.CentimetersToPoints(myTopMargin)))
                {
                    errorContent += "错误:上边距错误，应为" + (myTopMargin).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuBottomMargin, GlobalVariable._wordApplication.CentimetersToPoints(myBottomMargin)))
                {
                    errorContent += "错误:下边距错误，应为" + (myBottomMargin).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuLeftMargin, GlobalVariable._wordApplication.CentimetersToPoints(myLeftMargin)))
                {
                    errorContent += "错误:左边距错误，应为" + (myLeftMargin).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuRightMargin, GlobalVariable._wordApplication.CentimetersToPoints(myRightMargin)))
                {
                    errorContent += "错误:右边距错误，应为" + (myRightMargin).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuGutter, GlobalVariable._wordApplication.CentimetersToPoints(myGutter)))
                {
                    errorContent += "错误:装订线边距错误，应为" + (myGutter).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actuheaderDistance, GlobalVariable._wordApplication.CentimetersToPoints(myheaderDistance)))
                {
                    errorContent += "错误:页眉顶端距离错误，应为" + (myheaderDistance).ToString() + "厘米\n";
                }
                if (!GlobalFunction.FloatCompare(actufooterDistance, GlobalVariable._wordApplication.CentimetersToPoints(myfooterDistance)))
                {
                    errorContent += "错误:页脚底端距离错误，应为" + (myfooterDistance).ToString() + "厘米\n";
                }
                // An empty errorContent means every check passed, so no comment is added and the
                // count stays the same.
                if (errorContent != "")
                {
                    SystemOperator.AddComment(execSection.Range, errorContent);
                    GlobalVariable.pageErrorCount++;
                }
            }
        }

        /// <summary>
        /// 检测页眉中的图片式样
        /// </summary>
        /// <param name="headerRange"></param>
        /// <param name="commentRange"></param>
        public static void CheckHeaderPicture(Range headerRange, Range commentRange)
        {
            try
            {
                // Select(...)[0] throws when there is no 页眉插图 row. The empty catch below swallows
                // that and any failure in the picture checks, so header pictures then go unchecked
                // without a message.
                DataRow pictureStyle = GlobalVariable.table_picture.Select(@"c_Type='页眉插图'")[0];
                foreach (Microsoft.Office.Interop.Word.Shape execShape in headerRange.ShapeRange)
                {
                    // Floating shapes and inline pictures are both passed with commentRange, the
                    // section's first body paragraph. Their results are not added to CheckHeader's
                    // own 页眉 comment.
                    PicTureChecker.CheckPictureShapeFormat(execShape, commentRange, pictureStyle);
                }
                foreach (InlineShape execInShape in headerRange.InlineShapes)
                {
                    PicTureChecker.CheckPictureInLineShapeFormat(execInShape, commentRange, pictureStyle);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 空白页检测：没有任何有文字、表格或图片的段落在其上结束的页即为空白页
        /// </summary>
        public static void PageEmptyCheck()
        {
            // The page count sizes both arrays with one extra slot, so pages are indexed from 1
            // and slot 0 stays unused.
            int pageCount = GlobalVariable._range.Information[WdInformation.wdNumberOfPagesInDocument];
            //每页上结束的第一个段落（没有段落结束的页取其后的第一个段落），用来加批注
            Range[] pageRanges = new Range[pageCount + 1];
            bool[] hasContent = new bool[pageCount + 1];
            //每个段落进度条滚动一步，空白页检测共占classRunTimePercent
            classRunMaxStep = GlobalVariable._document.Paragraphs.Count;
            foreach (Paragraph p in GlobalVariable._document.Paragraphs)
            {
                // Example: with 200 paragraphs, each step is 10 / 200 = 0.05.
                SystemOperator.UpdateProgress("页面检查", classRunTimePercent / classRunMaxStep);
                int page = p.Range.Information[WdInformation.wdActiveEndPageNumber];
                // Walks back from the page where the paragraph ends and fills each earlier page
                // that has no range yet, stopping at the first filled one. Example: if paragraphs
                // end on pages 1 and 3, page 2 gets the second paragraph's range, so a comment for
                // page 2 lands on that paragraph.
                for (int i = page; i > 0 && pageRanges[i] == null; i--) pageRanges[i] = p.Range;
                // A paragraph counts as content when its fully trimmed text is not empty or
                // IsTableOrPic returns true. Only the page on which the paragraph ends is marked.
                if (GlobalFunction.GetFullTextTrimAll(p).Length != 0 || GlobalFunction.IsTableOrPic(p))
                {
                    hasContent[page] = true;
                }
            }
            for (int page = 1; page <= pageCount; page++)
            {
                if (!hasContent[page])
                {
                    // Each blank page gets its own comment and its own count.
                    SystemOperator.AddComment(pageRanges[page], "错误:第" + page + "页为空白页，请删除\n");
                    GlobalVariable.pageErrorCount++;
                }
            }
        }

        /// <summary>
        /// 页眉检测：每节的页眉段落样式和页眉图片，一节的问题合为一条批注加在该节开头
        /// </summary>
        public static void CheckHeader()
        {
            foreach (Section execSection in GlobalVariable._document.Sections)
            {
                string errorContent = "";
                // Only the primary header is read, so first-page and even-page headers are not
                // checked.
                Range headerRange = execSection.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                Range commentRange = execSection.Range.Paragraphs.First.Range;
                foreach (Paragraph p in headerRange.Paragraphs)
                {
                    // Header paragraphs that are empty after trimming are skipped, so a blank
                    // header line raises no style errors.
                    if (GlobalFunction.GetFullTextTrimAll(p).Length != 0)
                    {
                        // The paragraph format and then the character format are checked against
                        // the 页眉 row, and their messages are appended in that order.
                        errorContent += StyleChecker.ParagraphStyleCheck(headerStyle, p);
                        errorContent += StyleChecker.RangeStyleCheck(headerStyle, p.Range);
                    }
                }
                CheckHeaderPicture(headerRange, commentRange);
                if (errorContent != "")
                {
                    SystemOperator.AddComment(commentRange, "页眉:\n" + errorContent);
                    GlobalVariable.pageErrorCount++;
                }
            }
        }

        /// <summary>
        /// 页脚检测：每节的页脚须为模板形式的页码，段落样式同页脚样式，一节的问题合为一条批注加在该节开头
        /// </summary>
        public static void CheckFooter()
        {
            foreach (Section execSection in GlobalVariable._document.Sections)
            {
                string errorContent = "";
                Range footerRange = execSection.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                // The whole trimmed footer text is tested against patternFooter. The message shows
                // the number 1 between patternFooterPrefix and patternFooterSuffix as an example.
                if (!System.Text.RegularExpressions.Regex.IsMatch(footerRange.Text.Trim(), GlobalVariable.patternFooter))
                {
                    errorContent += "错误:页脚应为页码，形如" + GlobalVariable.patternFooterPrefix + "1" + GlobalVariable.patternFooterSuffix + "\n";
                }
                foreach (Paragraph p in footerRange.Paragraphs)
                {
                    // Unlike CheckHeader, every footer paragraph is style-checked, including empty
                    // ones.
                    errorContent += StyleChecker.ParagraphStyleCheck(footerStyle, p);
                    errorContent += StyleChecker.RangeStyleCheck(footerStyle, p.Range);
                }
                if (errorContent != "")
                {
                    // This goes on the same paragraph as the 页眉 comment, so one section can carry
                    // both.
                    SystemOperator.AddComment(execSection.Range.Paragraphs.First.Range, "页脚:\n" + errorContent);
                    GlobalVariable.pageErrorCount++;
                }
            }
        }
    }
}
