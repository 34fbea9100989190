/*
 * Checks tables in the body, the range bookmarked as 正文 by SystemOperator.Initialize, which must
 * run first. Tables with no visible border are skipped; for the rest the chapter comes from the
 * shared chapters list and a per-chapter counter gives each table its expected number. The caption
 * in the preceding paragraph is checked for presence, page, format, numbering and spacing, and the
 * table itself for page breaks. Findings are queued with AddComment and tallied in
 * tableErrorCount.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Text.RegularExpressions;
using static 格式帮.SystemOperator;

namespace 格式帮
{
    static class TableChecker
    {
        /// <summary>
        /// Share of the progress bar for table checking, spread evenly over the body's tables.
        /// </summary>
        public static float classRunTimePercent = 10;
        public static int classRunMaxStep = 1;

        /// <summary>
        /// Chapter of the previous table and the running table number within it; CheckTableTitle
        /// compares captions against these.
        /// </summary>
        public static int curChapter = 0;
        public static int curTableNum = 0;
        public static void Init()
        {
            curChapter = curTableNum = 0;
        }
        public static void Check()
        {
            Init();
            foreach (Bookmark mark in GlobalVariable._document.Bookmarks)
            {
                // Only the body bookmark is checked; without it no tables are checked.
                if (mark.Name != "正文") continue;
                //每检查1个表格，进度条滚动1
                classRunMaxStep = mark.Range.Tables.Count;
                foreach (Table table in mark.Range.Tables)
                {
                    UpdateProgress("表格检查", classRunTimePercent / classRunMaxStep);
                    if (!IsLegalTable(table)) continue;
                    //新的一章从1开始计数
                    int chapter = FindTableChapter(table);
                    // A table in a new chapter restarts the count, so the first table of chapter 3
                    // expects number 3-1.
                    if (chapter != curChapter)
                    {
                        curChapter = chapter;
                        curTableNum = 0;
                    }
                    curTableNum++;
                    string s = CheckTableTitle(table) + CheckTableSpread(table);
                    if (s.Length > 0) AddComment(table.Range, s);
                    // Errors in the returned text are counted here; caption numbering and spacing
                    // errors are counted inside CheckTableTitle.
                    GlobalVariable.tableErrorCount += Regex.Matches(s, "错误:").Count;
                }
            }
        }

        /// <summary>
        /// A table counts when a row has a top, bottom, left, right or inside vertical border whose
        /// style is neither none nor mixed. An exception while reading borders makes it not count.
        /// </summary>
        public static bool IsLegalTable(Table table)
        {
            bool isLegalTable = false;
            try
            {
                foreach (Row row in table.Rows)
                {
                    if (row.Borders[WdBorderType.wdBorderTop].LineStyle != WdLineStyle.wdLineStyleNone && row.Borders[WdBorderType.wdBorderTop].LineStyle != (WdLineStyle)WdConstants.wdUndefined)
                        isLegalTable = true;
                    if (row.Borders[WdBorderType.wdBorderBottom].LineStyle != WdLineStyle.wdLineStyleNone && row.Borders[WdBorderType.wdBorderBottom].LineStyle != (WdLineStyle)WdConstants.wdUndefined)
                        isLegalTable = true;
                    if (row.Borders[WdBorderType.wdBorderLeft].LineStyle != WdLineStyle.wdLineStyleNone && row.Borders[WdBorderType.wdBorderLeft].LineStyle != (WdLineStyle)WdConstants.wdUndefined)
                        isLegalTable = true;
                    if (row.Borders[WdBorderType.wdBorderRight].LineStyle != WdLineStyle.wdLineStyleNone && row.Borders[WdBorderType.wdBorderRight].LineStyle != (WdLineStyle)WdConstants.wdUndefined)
                        isLegalTable = true;
                    if (row.Borders[WdBorderType.wdBorderVertical].LineStyle != WdLineStyle.wdLineStyleNone && row.Borders[WdBorderType.wdBorderVertical].LineStyle != (WdLineStyle)WdConstants.wdUndefined)
                        isLegalTable = true;
                    if (isLegalTable) break;
                }
            }
            catch (Exception) { }
            return isLegalTable;
        }
        /// <summary>
        /// Returns the number of the last chapter heading starting before the table, or 0 before
        /// the first heading. With headings at 100 (chapter 1) and 900 (chapter 2), a table at 500
        /// is in chapter 1.
        /// </summary>
        public static int FindTableChapter(Table table)
        {
            int curChapter = 0;
            Range tableRange = table.Range;
            foreach (int key in chapters.Keys)
            {
                if (tableRange.Start <= key) break;
                curChapter = chapters[key];
            }
            return curChapter;
        }
        public static string CheckTableTitle(Table table)
        {
            string s = "";
            try
            {
                string titlePattern = GlobalVariable.patternTableTitle;
                // patternTableTitle starts with the three characters ^续*. They are swapped for ^续
                // so that only continuation titles match.
                string continuedTitlePattern = @"^续" + GlobalVariable.patternTableTitle.Remove(0, 3);
                Paragraph tableParagraph = table.Range.Paragraphs.First;
                // The caption is taken to be the paragraph just before the table's first
                // paragraph.
                Paragraph tableTitle = tableParagraph.Previous();
                string tableTitleText = GlobalFunction.GetFullTextTrimAll(tableTitle);
                if (tableTitleText.Length == 0)
                {
                    s += "错误:表题缺失或表题和表格间存在空行\n";
                    return s;
                }
                if (tableTitle.Range.Information[WdInformation.wdActiveEndPageNumber] != tableParagraph.Range.Information[WdInformation.wdActiveEndPageNumber])
                    s += "错误:表题与表格应位于同一页\n";
                if (!Regex.IsMatch(tableTitleText, titlePattern))
                {
                    s += "提醒:表题格式不对,可能存在多余或空白字符，正确写法如 表1" + GlobalVariable.patternTableTitleConnector + "1 或 续表1" + GlobalVariable.patternTableTitleConnector + "1\n";
                }
                else
                {
                    // A continuation caption repeats the number of the table it continues, so the
                    // counter steps back: 表2-1 then 续表2-1 expects 1 both times.
                    if (Regex.IsMatch(tableTitleText, continuedTitlePattern)) curTableNum--;
                    string c = "";
                    string numberPattern = @"\d+" + GlobalVariable.patternTableTitleConnector + @"\d+";
                    // Takes the first digits-connector-digits group, such as 2-3, and splits it
                    // into chapter 2 and table 3.
                    string[] chapterTable = Regex.Split(Regex.Match(tableTitleText, numberPattern).Value, GlobalVariable.patternTableTitleConnector);
                    int chapterNum_t = int.Parse(chapterTable[0]);
                    int tableNum_t = int.Parse(chapterTable[1]);
                    if (chapterNum_t != curChapter || tableNum_t != curTableNum)
                    {
                        c += "错误:表题序号有误,该表在第" + curChapter + "章第" + curTableNum + "个位置,请更正,如误报，请核实上一条是否缺少表题或表题写法错误\n";
                        GlobalVariable.tableErrorCount++;
                    }
                    // Uses the lighter trim so inner spaces survive; the caption needs at least
                    // one whitespace character.
                    if (Regex.Matches(GlobalFunction.GetFullTextTrim(tableTitle), @"\s").Count == 0)
                    {
                        c += "错误:表题序号与表题间应留空格";
                        GlobalVariable.tableErrorCount++;
                    }
                    // These go on the caption paragraph rather than the table, which is why they
                    // are counted here.
                    if (c.Length > 0) AddComment(tableTitle.Range, c);
                }
            }
            catch (Exception) { }
            // If a step throws, messages gathered so far are still returned.
            return s;
        }
        //检查表格折页情况
        public static string CheckTableSpread(Table table)
        {
            Paragraph start = table.Range.Paragraphs.First;
            Paragraph end = table.Range.Paragraphs.Last;
            // Compares the pages where the first and last paragraphs end; a difference means the
            // table breaks across pages.
            int startPage  = start.Range.Information[WdInformation.wdActiveEndPageNumber];
            int endPage = end.Range.Information[WdInformation.wdActiveEndPageNumber];
            if (startPage != endPage) return "错误:表格跨页，如表格不能在一页打印，可采用续表的形式移入下一页\n";
            return "";
        }
    }
}
