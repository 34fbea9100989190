/*
 * Checks figures in the main body of a Word document page by page. Each page's layout rectangles
 * inside the bookmark 正文 are sorted into pictures, tables, text and other shapes, shapes drawn
 * over a picture are dropped, and the rest are walked in layout order. Pictures raise a pending
 * count, tables are searched for titles and (a), (b) subtitle letters, and text paragraphs are
 * tested as subtitles or as titles such as 图1-1; a title closes the pending group and is checked
 * for its chapter-based number, spacing, content and page. Counters and page numbers are static
 * and carry across pages, so Init must run before each pass, as Check does; errors become Word
 * comments and raise GlobalVariable.pictureErrorCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace 格式帮
{
    public static partial class PicTureChecker
    {
        /// <summary>
        /// Created empty by Init.
        /// </summary>
        public static Dictionary<string, string[,]> dicPic;//存储图片信息，<图片ID，图片描述及验证信息>
        public static int chapter;//当前章节
        /// <summary>
        /// Position of the current title within the current chapter; GetChapterInfo keeps it and
        /// CheckPicName compares the title number against it.
        /// </summary>
        public static int picPerChapter;//每章图片数量
        /// <summary>
        /// Share of the progress bar for the whole check, split evenly across pages in CheckPic.
        /// </summary>
        public static float classRunTimePercent = 20.0f;//最大占进度条20%
        /// <summary>
        /// Starts at 1 but CheckPic replaces it with the page count before any progress update.
        /// </summary>
        public static int classRunMaxStep = 1;//每验证1个段落，进度条滚动1
        /// <summary>
        /// Page of the first picture in the group still waiting for a title; set when the pending
        /// count goes from 0 to 1, or by PicInTable for subtitled tables.
        /// </summary>
        public static int firstPicPageNum;
        /// <summary>
        /// Page of the most recent pending picture; title page checks compare against it.
        /// </summary>
        public static int lastPicPageNum;
        public static DataRow picSettingParams;//图片表格设置
        public static void Init()
        {
            dicPic = new Dictionary<string, string[,]>();
            chapter = 0;
            picPerChapter = 0;
            firstPicPageNum = 0;
            lastPicPageNum = 0;
            // Takes the first style row named 图题; if the style table has no such row, indexing [0]
            // throws, so that row must exist before any check runs.
            picSettingParams = GlobalVariable.table_style.Select("c_StyleName='图题'")[0];
        }
        public static void Check()//检查图片
        {
            Init();
            CheckPic();
        }

        public static void CheckPic()
        {
            Range mainBodyRange = null;
            foreach (Bookmark mark in GlobalVariable._document.Bookmarks)
            {
                // Every bookmark is scanned and the last one named 正文 wins; without it
                // mainBodyRange stays null and the range test below cannot run.
                if (mark.Name == "正文") mainBodyRange = mark.Range;
            }
            //等待图题的图片数、图片后的空段落数、子图标题数，跨页累计
            int numPic = 0, numBlank = 0, numSubTitle = 0;
            // Start positions of tables already recorded; a table spanning several rectangles,
            // rows or pages is entered only once.
            List<int> tableStarts = new List<int>();
            Pages pages = GlobalVariable._wordApplication.ActiveWindow.ActivePane.Pages;
            // Progress per page is the percentage divided by the page count, e.g. 20 / 10 pages =
            // 2 per page, so a full pass adds 20 in total.
            classRunMaxStep = pages.Count;
            foreach (Page page in pages)
            {
                SystemOperator.UpdateProgress("图片检查", classRunTimePercent / classRunMaxStep);
                //按版面顺序收集本页正文中的矩形块
                List<SingleRectangle> rectangles = new List<SingleRectangle>();
                foreach (Word.Rectangle rect in page.Rectangles)
                {
                    Range range = rect.Range;
                    // Only rectangles whose start lies in [start, end) of the main body are
                    // considered.
                    if (range.Start < mainBodyRange.Start || range.Start >= mainBodyRange.End) continue;
                    if (rect.RectangleType == WdRectangleType.wdShapeRectangle)
                    {
                        bool isPic = false;
                        foreach (InlineShape inlineShape in range.InlineShapes)
                        {
                            // A rectangle counts as a picture if any inline shape or floating
                            // shape in it has a type listed in the global picture type sets.
                            if (GlobalVariable.inlineShapePicType.Contains(inlineShape.Type)) isPic = true;
                        }
                        foreach (Shape shape in range.ShapeRange)
                        {
                            if (GlobalVariable.msoShapeTypes.Contains(shape.Type)) isPic = true;
                        }
                        Paragraph p = range.Paragraphs.First;
                        //文本框、图形
                        if (!isPic) rectangles.Add(new SingleRectangle(SingleRectangleType.Rect, range, rect.Top, rect.Height));
                        //图片形式的编号公式按文本处理
                        else if (FormulaChecker.IsPictureFormula(p, GetFullText(p.Range))) rectangles.Add(new SingleRectangle(SingleRectangleType.Text, p.Range, rect.Top, rect.Height));
                        else AddPicRectangles(rectangles, rect);
                    }
                    else if (range.Tables.Count > 0)
                    {
                        //每个表格只记一次
                        Table table = range.Tables[1];
                        if (tableStarts.Contains(table.Range.Start)) continue;
                        tableStarts.Add(table.Range.Start);
                        // Top and height are kept so that later picture rectangles lying in the
                        // table's vertical band are counted in the table rather than listed
                        // separately.
                        rectangles.Add(new SingleRectangle(SingleRectangleType.Table, table.Range, rect.Top, rect.Height));
                    }
                    else rectangles.Add(new SingleRectangle(SingleRectangleType.Text, range, rect.Top, rect.Height));
                }
                // Must run before the walk so text boxes inside a flowchart or drawing are not
                // taken as text after the picture; the list is changed in place.
                DeleteEmbodyRect(rectangles);
                foreach (SingleRectangle r in rectangles)
                {
                    string errorMsg = "";
                    switch (r.Type)
                    {
                        case SingleRectangleType.Pic:
                            // The page of the range end is recorded, so a picture is placed on the
                            // page where it finishes.
                            int pageNum = r.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                            if (numPic == 0) firstPicPageNum = pageNum;
                            lastPicPageNum = pageNum;
                            numPic++;
                            break;
                        case SingleRectangleType.Table:
                            // The table receives the pending counters by reference and may close
                            // the group itself, leave subtitled pictures waiting for a title
                            // below, or reset the counters on a count mismatch.
                            errorMsg = PicInTable(r, ref numPic, ref numSubTitle, ref firstPicPageNum, ref lastPicPageNum);
                            break;
                        case SingleRectangleType.Text:
                            // GetFullText removes all whitespace, so a paragraph holding only a
                            // paragraph mark counts as a blank line here.
                            if (GetFullText(r.Range).Length == 0)
                            {
                                numBlank++;
                                break;
                            }
                            //子图标题只属于等待图题的图片
                            bool isSubTitle = numPic != 0 && FindSubTitle(r, ref numSubTitle);
                            //图序与图题间的空格需保留，故只去除首尾空白
                            if (!FindPicTitle(r, r.Range.Paragraphs.First.GetFullTextTrim(), ref numPic, ref numBlank, ref numSubTitle, ref errorMsg) && !isSubTitle)
                            {
                                //既非图题也非子图标题：之前的图片缺少图题
                                numPic = 0;
                                // Counters are cleared so the next pictures start a fresh group.
                                numSubTitle = 0;
                                numBlank = 0;
                            }
                            break;
                    }
                    if (errorMsg.Length > 0)
                    {
                        // All messages gathered for this rectangle go into one comment on its
                        // range.
                        SystemOperator.AddComment(r.Range, errorMsg);
                    }
                }
            }
        }

        /// <summary>
        /// 检查图片快样式
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="commentRange"></param>
        /// <param name="picFormatParams"></param>
        public static void CheckPictureShapeFormat(Shape shape, Range commentRange, DataRow picFormatParams)
        {
            // Maps a wrap type name to the label used in the message; any name other than the two
            // listed yields an empty label.
            string transfer(string wdWrapType)
            {
                string bj = "";

                switch (wdWrapType)
                {
                    case "wdWrapInline": bj = "嵌入型"; break;
                    case "wdWrapSquare": bj = "环绕型"; break;
                }

                return bj;
            }
            //确定应有的样式
            string sh_wrap = picFormatParams["c_WrapType"].ToString();

            #region 读取尺寸参数
            // A DBNull size in the settings row becomes an empty string, which skips that
            // dimension's check.
            string sh_height = Convert.IsDBNull(picFormatParams["c_Height"]) ? "" : picFormatParams["c_Height"].ToString();
            string sh_width = Convert.IsDBNull(picFormatParams["c_Width"]) ? "" : picFormatParams["c_Width"].ToString();
            #endregion

            //开始检查
            string errorMess = "";
            // The enum name, e.g. wdWrapInline, is compared with c_WrapType as text, so the
            // setting must hold the exact member name.
            Microsoft.Office.Interop.Word.WdWrapType wrapType = shape.WrapFormat.Type;
            if (wrapType.ToString() != sh_wrap)
            {
                errorMess += "错误:图片环绕方式不对,应为" + transfer(sh_wrap) + "\n";
                GlobalVariable.pictureErrorCount++;
            }

            #region 译码判断
            // Word reports sizes in points; converting to centimetres lets them be compared with
            // the settings, which this check treats as centimetres.
            float tbp_height = GlobalVariable._wordApplication.PointsToCentimeters(shape.Height);
            float tbp_width = GlobalVariable._wordApplication.PointsToCentimeters(shape.Width);

            //图片高度判断
            if (sh_height != "")
            {
                // float.Parse follows the current culture, so the stored size must use that
                // culture's decimal separator.
                float standard_height = float.Parse(sh_height);
                // Tolerance of 0.01 cm, as for inline shapes below: Word keeps sizes in points.
                if (Math.Abs(standard_height - tbp_height) > 0.01)
                {
                    // Each failed dimension appends its own line and raises the error count once.
                    errorMess += "错误:图片高度不符号要求，应为" + standard_height .ToString()+ "厘米\n";
                    GlobalVariable.pictureErrorCount++;
                }
            }

            //标准图片宽度判断
            if (sh_width != "")
            {
                float standard_width = float.Parse(sh_width);
                if (Math.Abs(standard_width - tbp_width) > 0.01)
                {
                    errorMess += "错误:图片宽度不符号要求，应为" + standard_width .ToString()+ "厘米\n";
                    GlobalVariable.pictureErrorCount++;
                }
            }
            #endregion
            //输出评论
            if (errorMess.Length>0)
            {
                // Nothing is added to the document when every check passes.
                SystemOperator.AddComment(commentRange, errorMess);
            }
        }

        /// <summary>
        /// 检查图片快样式
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="commentRange"></param>
        /// <param name="picFormatParams"></param>

        public static void CheckPictureInLineShapeFormat(InlineShape shape, Range commentRange, DataRow picFormatParams)
        {
            //确定应有的样式


            #region 读取尺寸参数
            string sh_height = Convert.IsDBNull(picFormatParams["c_Height"]) ? "" : picFormatParams["c_Height"].ToString();
            // Same reading as the floating-shape check; inline pictures have no wrap setting, so
            // only size is checked.
            string sh_width = Convert.IsDBNull(picFormatParams["c_Width"]) ? "" : picFormatParams["c_Width"].ToString();
            #endregion

            //开始检查
            string errorMess = "";
            #region 译码判断
            // Example: a setting of 8 with an actual 8.005 cm passes, while 8.02 cm differs by
            // more than 0.01 and is reported.
            float tbp_height = GlobalVariable._wordApplication.PointsToCentimeters(shape.Height);
            float tbp_width = GlobalVariable._wordApplication.PointsToCentimeters(shape.Width);

            //图片高度判断
            if (sh_height != "")
            {
                float standard_height = float.Parse(sh_height);
                if (Math.Abs(standard_height - tbp_height) >0.01)
                {
                    errorMess += "错误:图片高度不符号要求，应为" + standard_height.ToString() + "厘米\n";
                    GlobalVariable.pictureErrorCount++;
                }
            }

            //标准图片宽度判断
            if (sh_width != "")
            {
                float standard_width = float.Parse(sh_width);
                if (Math.Abs(standard_width - tbp_width) > 0.01)
                {
                    errorMess += "错误:图片宽度不符号要求，应为" + standard_width.ToString() + "厘米\n";
                    GlobalVariable.pictureErrorCount++;
                }
            }
            #endregion
            //输出评论
            if (errorMess.Length > 0)
            {
                SystemOperator.AddComment(commentRange, errorMess);
            }
        }



        /// <summary>
        /// Relies on layout order: rectangles inside a picture come right after it in the list.
        /// </summary>
        public static List<SingleRectangle> DeleteEmbodyRect(List<SingleRectangle> rectangles)//去除图片内部的图形/文本框，例如流程图内的文本框和形状
        {
            //判断是否循环判断
            bool isPic = false;
            // Vertical band of the last picture seen; an item lies inside it when its top and
            // bottom both fall within top..top+height.
            int picTop = 0;
            int picHeight = 0;
            //循环判断确定目标范围
            for (int i = 0; i < rectangles.Count; i++)
            {
                if (rectangles[i].Type == SingleRectangleType.Pic)
                {
                    isPic = true;
                    picTop = rectangles[i].Top;
                    picHeight = rectangles[i].Height;
                    continue;
                }
                if (isPic)
                {
                    if (rectangles[i].Type == SingleRectangleType.Rect)
                    {
                        SingleRectangle item = rectangles[i];
                        // Example: picture top 100, height 200; a shape at top 150, height 40 ends
                        // at 190 and is removed, while one ending at 310 is kept and ends the run.
                        if (item.Top >= picTop && item.Top + item.Height <= picTop + picHeight)
                        {
                            rectangles.Remove(item);
                            // Stepping back keeps the index on the item that moved into this slot
                            // after removal.
                            i--;
                            continue;
                        }
                    }
                    // The first item that is not a contained shape ends the run, so later shapes
                    // are never compared with an earlier picture.
                    isPic = false;
                }
            }
            return rectangles;
        }
        
        public static void AddPicRectangles(List<SingleRectangle> rectangles, Microsoft.Office.Interop.Word.Rectangle r)
        {
            foreach (SingleRectangle sr in rectangles)
            {
                // A picture whose top falls in an already listed table's band only raises that
                // table's picture count; a table listed after the picture cannot absorb it.
                if (sr.Type == SingleRectangleType.Table && r.Top >= sr.Top && r.Top <= sr.Top + sr.Height)
                {
                    sr.PicNum++;
                    return;
                }
            }
            rectangles.Add(new SingleRectangle(SingleRectangleType.Pic, r.Range, r.Top, r.Height));
        }

        /// <summary>
        /// The chapter is taken from the entry of the last chapter key below the range start, so
        /// keys must come in ascending position order; before the first key the chapter is 0.
        /// </summary>
        public static void GetChapterInfo(ref int chapter, ref int picPerChapter, Word.Range range)
        {
            int tempChapter = 0;
            //找出当前图所在的章号
            foreach (int key in SystemOperator.chapters.Keys)
            {
                // Example: keys 0 → 1 and 5000 → 2 with a title at 6000 give chapter 2; a title at
                // 3000 stops at key 5000 and keeps chapter 1.
                if (range.Start <= key)
                {
                    break;
                }
                tempChapter = SystemOperator.chapters[key];
            }
            //找出当前图在该章下的序号
            if (tempChapter != chapter)
            {
                chapter = tempChapter;
                // A chapter change restarts numbering at 1; otherwise each call moves to the next
                // position, so it must be called exactly once per title and before CheckPicName.
                picPerChapter = 1;
            }
            else
            {
                picPerChapter++;
            }
        }

        public static string CheckPicName(Match m, Paragraph p, int numBlank)
        {
            String errorMsg = "";
            // The connector from the settings row is put into the pattern unchanged, between two
            // digit groups.
            string patternNumber = "(?<chapter>\\d+)" + picSettingParams["c_SQNConnector"].ToString() + "(?<picPerChapter>\\d+)";
            var groups = m.Groups;
            Match mPicTitle = Regex.Match(groups["num"].Value, patternNumber);
            if (!mPicTitle.Success)
            {
                errorMsg = "错误:图序请采用阿拉伯数字分章编号，如第1章第1个图的图序为“图1" + picSettingParams["c_SQNConnector"].ToString() + "1\n";
                GlobalVariable.pictureErrorCount++;
                // A malformed number returns at once, so spacing and content are not checked for
                // that title.
                return errorMsg;
            }
            var groupsPNum = mPicTitle.Groups;
            // Compared as text against the values from GetChapterInfo: with chapter 3, position 2
            // and connector "-", only 3-2 passes, and 03-2 or 3-1 fail.
            if (groupsPNum["chapter"].Value != chapter.ToString() || groupsPNum["picPerChapter"].Value != picPerChapter.ToString())
            {
                errorMsg += "错误:图序错误，该图在第" + chapter.ToString() + "章的第" + picPerChapter.ToString() + "位置，图序应采用" + chapter.ToString() + picSettingParams["c_SQNConnector"].ToString() + picPerChapter.ToString() + " ,如误报，请核实上一条是否为插入图片或图题写法错误\n";
                GlobalVariable.pictureErrorCount++;
            }
            // The gap group must be exactly the single space in the literal; no gap or a longer
            // run of whitespace both fail.
            if (groups["blankNum"].Value != " ")
            {
                errorMsg += "错误:图序和图题间应空1个中文字距，请检查\n";
                GlobalVariable.pictureErrorCount++;
            }
            if (groups["content"].Value == "")
            {
                errorMsg += "错误:缺少图题内容，请检查\n";
                GlobalVariable.pictureErrorCount++;
            }
            return errorMsg;
        }

        public static string CheckPageNum(int lastPicPageNum, Word.Range range)
        {
            string errorMsg = "";
            //判断是否跨页
            if (range.get_Information(WdInformation.wdActiveEndPageNumber) != lastPicPageNum)
            {
                errorMsg = "错误:图题与图不能跨页，请检查\n";
                GlobalVariable.pictureErrorCount++;
            }
            return errorMsg;
        }

        public static string CheckPageNum(int firstPicPageNum, int lastPicPageNum, Word.Range range)
        {
            string errorMsg = "";
            //判断是否跨页
            var pageNum = range.get_Information(WdInformation.wdActiveEndPageNumber);
            // Used for multi-picture groups: the title must share a page with both the first and
            // the last picture. Unlike the other overload, this one also adds the comment to the
            // range itself, and returns the text too.
            if (pageNum != lastPicPageNum || pageNum != firstPicPageNum)
            {
                errorMsg = "错误:图题与图不能跨页，请检查\n";
                SystemOperator.AddComment(range, errorMsg);
                GlobalVariable.pictureErrorCount++;
            }
            return errorMsg;
        }
        public static string PicInTable(SingleRectangle r, ref int numPic, ref int numSubTitle, ref int firstPicPageNum, ref int lastPicPageNum)//处理表格中的图片
        {
            //数量确定：有图名的图片，其他为有子标号的图片
            int picNum = 0;
            // Title paragraphs counted in this table when no subtitle letters are pending.
            int subTitleNum = 0;
            //图1-1 内容
            string pictureFormatChecker = @"^(图(\s+)?(?<num>[0-9"+GlobalVariable.patternPictureTitleConnector+@"]+))(?<blankNum>\s+)?(?<content>[^。]+)?$";
            string subTitleFormatChecker = @"(?<=(\(|（))([a-z])(?=(\)|）)[^,.，。；;]*)";
            // Starts from the subtitles already pending before the table, so the final comparison
            // covers the whole group.
            int tempSubTitleNum = numSubTitle;
            string errorMsg = "";
            //判断是否跨页 //多行文本可能有跨页问题 单行文本不存在跨页情况
            bool isPageChanged = r.Range.get_Information(WdInformation.wdActiveEndPageNumber) != lastPicPageNum;
            // A page change is reported only when pictures were already waiting, since only then
            // can title and picture be split across pages.
            if (numPic != 0 && isPageChanged)
            {
                errorMsg = "错误:请检查此处图片和图题是否跨页\n";
                GlobalVariable.pictureErrorCount++;
            }
            // Adds the pictures that AddPicRectangles placed inside this table's band.
            numPic = numPic + r.PicNum;
            #region 表格细查
            //如果是表格则细查
            if (r.Type == SingleRectangleType.Table)
            {
                foreach (Paragraph para in r.Range.Paragraphs)
                {
                    // Paragraphs left empty after removing cell marks \a and \r are skipped.
                    if (Regex.Replace(para.GetFullTextTrimAll(), @"\a|\r", "").Length == 0)
                    {
                        continue;
                    }
                    string text = para.GetFullTextTrim();
                    // Slashes and cell marks are removed before matching so the title pattern sees
                    // only the caption text.
                    text = text.Replace("/","");
                    text = Regex.Replace(text, @"\a|\r", "");
                    Match m = Regex.Match(text, pictureFormatChecker);
                    if (m.Success)
                    {
                        // Called before CheckPicName so the expected chapter and position are up
                        // to date.
                        GetChapterInfo(ref chapter, ref picPerChapter, para.Range);
                        errorMsg += CheckPicName(m, para, 0);
                        // A title after subtitle letters closes those subtitles and is not counted
                        // as a titled picture of its own.
                        if (numSubTitle != 0)//读取单个图片后，跳出循环准备计算检查子标题
                        {
                            numSubTitle = 0;
                            continue;
                        }
                        subTitleNum++;
                        picNum++;
                        continue;
                    }
                    MatchCollection mChars = Regex.Matches(text, subTitleFormatChecker);
                    foreach (Match item in mChars)
                    {
                        //item内有a),b),c)用于判断是否是一个图，
                        char validate = (char)('a' + numSubTitle);

                        // Only the next expected letter counts. Example: with none pending, (a)x
                        // (b)y (d)z counts a and b; d is not c and is ignored.
                        if (item.Value == validate.ToString())
                        {
                            numSubTitle++;
                            tempSubTitleNum++;
                            continue;
                        }
                      
                    }
                }

                //判断子标号和图的数量是否一致
                if (tempSubTitleNum + subTitleNum != numPic)
                {
                    errorMsg += "错误:请检查图片个数和标题个数。\n";
                    GlobalVariable.pictureErrorCount++;
                    numPic = 0;
                    numSubTitle = 0;
                }
                else if (numSubTitle != 0)
                {
                    //数量判断为有子标号的图片
                    numPic = numSubTitle;
                    // Subtitled pictures stay pending for a title after the table, with both page
                    // marks set to the table's end page.
                    firstPicPageNum = lastPicPageNum = r.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                }
                else
                {
                    //数量判断为有题名的图片
                    numPic = 0;
                }
            }
            #endregion
            return errorMsg;
        }

        /// <summary>
        /// 获取完整文字 包含自动编号
        /// </summary>
        public static string GetFullText(Range range)
        {
            // The list numbering string is added so automatic numbers count, and all whitespace is
            // removed, e.g. 图 1-1 标题 becomes 图1-1标题; spacing checks therefore cannot use this
            // text.
            return Regex.Replace(range.ListFormat.ListString + range.Text, @"\s+", "");
        }
        /// <summary>
        /// 获取完整文字 去除空白并匹配
        /// </summary>
        /// <returns></returns>
        public static bool FindPicTitle(SingleRectangle r,string fullText, ref int numPic, ref int numBlank, ref int numSubTitle, ref string erroMsg)//获取图片标题判断关系并输出,只有图序有问题的标题==0
        {
            // Same title pattern as in PicInTable; fullText is only trimmed at its ends, so the
            // gap between number and caption survives for CheckPicName.
            string pictureFormatChecker = @"^(图(\s+)?(?<num>[0-9" + GlobalVariable.patternPictureTitleConnector + @"]+))(?<blankNum>\s+)?(?<content>[^。]+)?$";
            Match pictureTitleMatch = Regex.Match(fullText, pictureFormatChecker);
            if (pictureTitleMatch.Success)
            {
                try
                {
                    switch (numPic)
                    {
                        case 0:
                            // Title-like text with no pending picture is reported only when
                            // centred; other such paragraphs still return true without a message.
                            if (r.Range.ParagraphFormat.Alignment == WdParagraphAlignment.wdAlignParagraphCenter)
                            {
                                erroMsg += "错误:缺少图片或图片与图题之间有其他段落，请检查\n";
                                GlobalVariable.pictureErrorCount++;
                                numBlank = 0;
                                numSubTitle = 0;
                            }
                            break;
                        case 1:
                            // A single pending picture: number, spacing and content are checked,
                            // and the title must be on the last picture's page.
                            GetChapterInfo(ref chapter, ref picPerChapter, r.Range);
                            erroMsg += CheckPicName(pictureTitleMatch, r.Range.Paragraphs.First, numBlank);
                            erroMsg += CheckPageNum(lastPicPageNum, r.Range);
                            numPic = 0;
                            numSubTitle = 0;
                            break;
                        default:
                            // Several pictures with one subtitle letter each count as one titled
                            // group and are checked against both first and last picture pages.
                            if (numPic == numSubTitle)
                            {
                                //重用的图片子标题数量正确 目前数量不对还无法精确匹配
                                GetChapterInfo(ref chapter, ref picPerChapter, r.Range);
                                erroMsg += CheckPicName(pictureTitleMatch, r.Range.Paragraphs.First, numBlank);
                                erroMsg += CheckPageNum(firstPicPageNum, lastPicPageNum, r.Range);

                                numPic = 0;
                                numSubTitle = 0;
                                numBlank = 0;
                                break;
                            }
                            else
                            {
                                GetChapterInfo(ref chapter, ref picPerChapter, r.Range);
                                erroMsg += CheckPicName(pictureTitleMatch, r.Range.Paragraphs.First, numBlank);
                                erroMsg += CheckPageNum(lastPicPageNum, r.Range);
                                // A count mismatch adds a reminder line that does not raise the
                                // error count.
                                erroMsg += "提醒:图片数与图题数不符，请检查\n";
                                numPic = 0;
                                numSubTitle = 0;
                                numBlank = 0;
                                break;
                            }
                    }

                    return true;
                }
                catch (Exception)
                {
                    // Any exception during the checks clears the counters and still reports the
                    // paragraph as a title; messages appended before the exception stay in
                    // erroMsg.
                    numPic = 0;
                    numSubTitle = 0;
                    numBlank = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取子图表题
        /// </summary>
        /// <param name="r">单个图片</param>
        /// <param name="numSubTitle">子图表题数量</param>
        /// <returns></returns>
        public static bool FindSubTitle(SingleRectangle r, ref int numSubTitle)//获取图片子标题(原材料、图1、图2等)判断关系
        {
            // Uses whitespace-free text with list numbering, so letters in automatic numbering are
            // counted too.
            string text = GetFullText(r.Range);
            bool bNumSubTitle = false;
            string subTitleFormatChecker = @"(?<=(\(|（))([a-z])(?=(\)|）)[^,.，。；;]*)";
            MatchCollection mChars = Regex.Matches(text, subTitleFormatChecker);
            foreach (Match item in mChars)
            {
                // Counting continues from the pending count. Example: with 1 pending, (b)x(c)y
                // raises it to 3 and returns true, while (a) alone returns false.
                char validate = (char)('a' + numSubTitle);
                if (item.Value == validate.ToString())
                {
                    numSubTitle++;
                    bNumSubTitle = true;
                    continue;
                }
            }
            return bNumSubTitle;
        }
    }  
}
