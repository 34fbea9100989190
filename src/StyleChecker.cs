/*
 * Checks a Word thesis document's formatting against rows of GlobalVariable.table_style and
 * records problems as Word comments on the ranges involved. Check walks the document's bookmarks
 * and routes each range by name to a section checker: the catalog, the two abstracts, the main
 * body, or a generic handler for any other name. It then runs a separate pass over table text in
 * the main body. Each section checker sorts paragraphs by regex or heading detection, picks a
 * style row, and joins the strings returned by ParagraphStyleCheck, RangeStyleCheck and the
 * smaller heading and spacing checks, where an empty string means nothing was found. The checks
 * share mutable global state: most of them raise GlobalVariable.styleErrorCount when they report a
 * fault, and ChapterSequenceCheck advances the GlobalVariable.Title counters, so heading numbers
 * are judged in the order paragraphs are visited.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace 格式帮
{
    // 论文格式检查类
    internal static partial class StyleChecker
    {
        // 样式检查部分进度条占比总进度的20%
        public static float classRunTimePercent = 20;
        /// <summary>
        /// Divisor for progress reporting: MainBodyCheck overwrites it with the main body's
        /// paragraph count so that each paragraph reports an equal slice of classRunTimePercent.
        /// </summary>
        public static int classRunMaxStep = 1;

        // 样式检查
        public static void Check()
        {
            // Bookmarks mark the sections. A bookmark whose name matches no case goes to
            // DefaultCheck, which returns without checking anything when the style table lacks a
            // level 0 or a level -1 row for that name.
            foreach (Microsoft.Office.Interop.Word.Bookmark mark in GlobalVariable._document.Bookmarks)
            {
                var bkmName = mark.Name;
                // 获取书签范围并检查
                switch (bkmName)
                {
                    case "目录":
                        CatalogCheck(mark.Range);
                        break;
                    case "摘要":
                        // Both abstracts share one routine; the three names select the abstract's
                        // own style rows, the paper-title style row and the component row that
                        // holds the keyword-line pattern.
                        AbstractCheck(mark.Range, "摘要", "摘要论文标题", "中文关键词");
                        break;
                    case "英文摘要":
                        AbstractCheck(mark.Range, "英文摘要", "英文摘要论文标题", "英文关键词");
                        break;
                    case "正文":
                        MainBodyCheck(mark.Range);
                        break;
                    default:
                        DefaultCheck(mark.Range, bkmName);
                        break;
                }
            }
            // Table text is checked in its own pass after all bookmarks are done, because
            // MainBodyCheck skips paragraphs for which IsTableOrPic returns true.
            MainBodyTableStyleCheck();
        }

        // 正文中表格文字检查，一个表格的问题合为一条批注加在表格上
        public static void MainBodyTableStyleCheck()
        {
            // Takes the first row named '表格'; if Select returns no rows, indexing [0] throws
            // IndexOutOfRangeException, so that row must exist in the style table.
            var tableTextStyle = GlobalVariable.table_style.Select("c_StyleName ='表格'")[0];
            foreach (Microsoft.Office.Interop.Word.Bookmark mark in GlobalVariable._document.Bookmarks)
            {
                // Only the bookmark named '正文' is scanned, and every table inside its range is
                // processed.
                if (mark.Name != "正文") continue;
                foreach (Microsoft.Office.Interop.Word.Table table in mark.Range.Tables)
                {
                    // Per-table accumulator: each cell paragraph with a problem adds a block that
                    // starts with its quoted text, so one comment can cover many cells, e.g. a
                    // quoted cell text on one line followed by its error lines, then the next
                    // cell's block.
                    string tableComment = "";
                    foreach (Microsoft.Office.Interop.Word.Paragraph p in table.Range.Paragraphs)
                    {
                        // 获取除空格和单元格结束符外的文本，当且仅当有文字时检查
                        string fullText = GlobalFunction.GetFullTextTrimAll(p).Replace("\a", "");
                        // Removing "\a", the cell-end marker in Word cell text, keeps empty cells
                        // from being checked at all.
                        if (fullText.Length != 0)
                        {
                            // Paragraph and font checks use the same table-text row, and each
                            // returns an empty string when it finds nothing, so the concatenation
                            // is empty for a clean cell.
                            string comment = ParagraphStyleCheck(tableTextStyle, p) + RangeStyleCheck(tableTextStyle, p.Range);
                            // 每条前面标明所在的单元格文字
                            if (comment != "") tableComment += "\"" + fullText + "\"\n" + comment;
                        }
                    }
                    if (tableComment != "")
                    {
                        // The combined comment is attached to the whole table range rather than to
                        // individual cells.
                        SystemOperator.AddComment(table.Range, tableComment);
                    }
                }
            }
        }

        // 目录部分检查
        public static void CatalogCheck(Microsoft.Office.Interop.Word.Range catalogRange)
        {
            // Levels 0 to 3 of the '目录' style are the catalog title and three entry depths; all
            // four rows must exist or indexing [0] throws.
            var catalogTitleStyle = GlobalVariable.table_style.Select("c_StyleName ='目录' and c_Level = '0'")[0];
            var Title0Style = GlobalVariable.table_style.Select("c_StyleName ='目录' and c_Level = '1'")[0];
            var Title1Style = GlobalVariable.table_style.Select("c_StyleName ='目录' and c_Level = '2'")[0];
            var Title2Style = GlobalVariable.table_style.Select("c_StyleName ='目录' and c_Level = '3'")[0];
            string catalogComment = "";
            // The catalog keyword from the component table is used as a regex body and is anchored
            // on both ends below, so it has to match the title paragraph's entire text as returned
            // by GetFullTextTrimAll.
            string catalogKeyWord = SystemOperator.GetComponentFromComponentName("目录").keyWord;

            foreach (Microsoft.Office.Interop.Word.Paragraph p in catalogRange.Paragraphs)
            {
                string comment = "";
                // 获取除空格外的文本
                string fullText = GlobalFunction.GetFullTextTrimAll(p);
                // 当且仅当该段不为空段时检查
                if (fullText.Length != 0)
                {
                    // The tests run in this order and the first hit wins, so the title pattern
                    // takes priority over patternTitle0, and patternTitle0 over the deeper levels;
                    // a non-empty paragraph matching none of them is left unchecked.
                    if (System.Text.RegularExpressions.Regex.IsMatch(fullText, "^" + catalogKeyWord + "$"))
                    {
                        comment += ParagraphStyleCheck(catalogTitleStyle, p);
                        comment += RangeStyleCheck(catalogTitleStyle, p.Range);
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(fullText, GlobalVariable.patternTitle0))
                    {
                        comment += ParagraphStyleCheck(Title0Style, p);
                        comment += RangeStyleCheck(Title0Style, p.Range);
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(fullText, GlobalVariable.patternTitle1))
                    {
                        comment += ParagraphStyleCheck(Title1Style, p);
                        comment += RangeStyleCheck(Title1Style, p.Range);
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(fullText, GlobalVariable.patternTitle2))
                    {
                        comment += ParagraphStyleCheck(Title2Style, p);
                        comment += RangeStyleCheck(Title2Style, p.Range);
                    }

                    // 目录的批注统一加在整个目录上，每条前面标明所在的目录项
                    if (comment != "")
                    {
                        // Prefixing the entry text in quotes lets a reader of the single catalog
                        // comment tell which entry each block of messages refers to.
                        comment = "\"" + fullText + "\"\n" + comment;
                    }
                    // An empty comment appends nothing, so catalogComment only grows for entries
                    // that have problems.
                    catalogComment += comment;
                }
            }
            // 添加批注
            if (catalogComment.Length > 0)
            {
                // One comment covers the whole catalog range instead of one per entry.
                SystemOperator.AddComment(catalogRange, catalogComment);
            }
        }

        // 正文部分检查
        public static void MainBodyCheck(Microsoft.Office.Interop.Word.Range mainBodyRange)
        {
            // Levels 0 to 3 are chapter through fourth-level headings and -1 is ordinary body
            // text; the figure-title, table-title and expression rows are looked up by name. Every
            // one of these Select calls must return a row or [0] throws.
            var Title0Style = GlobalVariable.table_style.Select("c_StyleName ='正文' and c_Level = '0'")[0];
            var Title1Style = GlobalVariable.table_style.Select("c_StyleName ='正文' and c_Level = '1'")[0];
            var Title2Style = GlobalVariable.table_style.Select("c_StyleName ='正文' and c_Level = '2'")[0];
            var Title3Style = GlobalVariable.table_style.Select("c_StyleName ='正文' and c_Level = '3'")[0];
            var bodyStyle = GlobalVariable.table_style.Select("c_StyleName ='正文' and c_Level = '-1'")[0];
            var picStyle = GlobalVariable.table_style.Select("c_StyleName ='图题'")[0];
            var tableStyle = GlobalVariable.table_style.Select("c_StyleName ='表题'")[0];
            var formulaStyle = GlobalVariable.table_style.Select("c_StyleName ='表达式'")[0];

            // Example: a body of 200 paragraphs gives 20 / 200 = 0.1 per UpdateProgress call,
            // which sums to the 20 points this class owns.
            classRunMaxStep = mainBodyRange.Paragraphs.Count;
            foreach (Microsoft.Office.Interop.Word.Paragraph p in mainBodyRange.Paragraphs)
            {
                // The division is evaluated only inside the loop, so an empty range never divides
                // by a zero count.
                SystemOperator.UpdateProgress("样式检查", classRunTimePercent / classRunMaxStep);
                string comment = "";
                // Paragraphs flagged by IsTableOrPic get no comment here; table text is handled by
                // MainBodyTableStyleCheck.
                if (GlobalFunction.IsTableOrPic(p) == false)
                {
                    // 获取除空格外的文本
                    string fullText = GlobalFunction.GetFullTextTrimAll(p);
                    // 当且仅当该段不为空段时检查
                    if (fullText.Length != 0)
                    {
                        // IsMainBodyTitle may already have attached an outline-level comment
                        // before it returns. When it returns an empty string, no case matches, and
                        // that comment is the only one for the paragraph.
                        switch (IsMainBodyTitle(p, fullText))
                        {
                            case "Title0":
                                comment += ParagraphStyleCheck(Title0Style, p);
                                comment += RangeStyleCheck(Title0Style, p.Range);
                                // ChapterSequenceCheck advances the shared GlobalVariable.Title
                                // counters, so headings must reach it in document order for the
                                // expected numbers to line up.
                                comment += ChapterSequenceCheck(fullText, 0);
                                comment += MainBodyTitleEndCheck(p);
                                comment += MainBodyTitleBlankCheck(Title0Style, p, GlobalVariable.patternTitle0Only);
                                // Only chapter-level headings are required to begin a new page.
                                comment += ChapterNewPage(p);
                                break;
                            case "Title1":
                                comment += ParagraphStyleCheck(Title1Style, p);
                                comment += RangeStyleCheck(Title1Style, p.Range);
                                comment += ChapterSequenceCheck(fullText, 1);
                                comment += MainBodyTitleEndCheck(p);
                                comment += MainBodyTitleBlankCheck(Title0Style, p, GlobalVariable.patternTitle1Only);
                                break;
                            case "Title2":
                                comment += ParagraphStyleCheck(Title2Style, p);
                                comment += RangeStyleCheck(Title2Style, p.Range);
                                comment += ChapterSequenceCheck(fullText, 2);
                                comment += MainBodyTitleEndCheck(p);
                                comment += MainBodyTitleBlankCheck(Title0Style, p, GlobalVariable.patternTitle2Only);
                                break;
                            case "Title3":
                                comment += ParagraphStyleCheck(Title3Style, p);
                                comment += RangeStyleCheck(Title3Style, p.Range);
                                comment += ChapterSequenceCheck(fullText, 3);
                                comment += MainBodyTitleEndCheck(p);
                                comment += MainBodyTitleBlankCheck(Title0Style, p, GlobalVariable.patternTitle3Only);
                                break;
                            case "BodyText":
                                // 附加:对图注/表头的特殊处理
                                if (System.Text.RegularExpressions.Regex.IsMatch(fullText, "^图\\d+[_\\.-]\\d+([^。]+)?$")
                                    && !System.Text.RegularExpressions.Regex.IsMatch(fullText, "[\\,，]")/*确保标题不是一句话*/)
                                {
                                    // Example: "图3.2系统结构" matches the caption regex (prefix, two
                                    // numbers joined by _, . or -, optional text without 。) and
                                    // contains no comma, so it is checked as a figure title.
                                    // "图3.2所示，..." fails the comma test and falls through to the
                                    // later branches.
                                    comment += ParagraphStyleCheck(picStyle, p);
                                    comment += RangeStyleCheck(picStyle, p.Range);
                                }
                                else if (System.Text.RegularExpressions.Regex.IsMatch(fullText, "^续*表\\d+[_\\.-]\\d+([^。]+)?$")
                                    && !System.Text.RegularExpressions.Regex.IsMatch(fullText, "[\\,，]")/*确保标题不是一句话*/)
                                {
                                    // The '续*' prefix accepts zero or more 续, so both "表2-1" and
                                    // "续表2-1" followed by a caption are treated as table titles.
                                    comment += ParagraphStyleCheck(tableStyle, p);
                                    comment += RangeStyleCheck(tableStyle, p.Range);
                                }
                                else if (GlobalFunction.IsMathFormula(p) == true)
                                {
                                    // Formula paragraphs use their own style and skip the
                                    // leading-blank check that body text receives.
                                    comment += ParagraphStyleCheck(formulaStyle, p);
                                    comment += RangeStyleCheck(formulaStyle, p.Range);
                                }
                                else
                                {
                                    // The leading-blank check runs first, so its message comes
                                    // first in the paragraph's comment.
                                    comment += BodyTextHeaderBlankCheck(p);
                                    comment += ParagraphStyleCheck(bodyStyle, p);
                                    comment += RangeStyleCheck(bodyStyle, p.Range);
                                }
                                break;
                        }
                        // 添加批注
                        if (comment != "")
                        {
                            // One comment per paragraph, collecting the output of every check that
                            // applied to it.
                            SystemOperator.AddComment(p.Range, comment);
                        }
                    }
                }
            }
        }

        // 摘要部分检查
        public static void AbstractCheck(Microsoft.Office.Interop.Word.Range abstractRange, string abstractName, string paperTitleName,
            string abstractKeyWordName)
        {
            DataRow[] paperTitleStyles;
            // Kept as an array instead of indexed at once because a missing paper-title row is
            // tolerated: the length test further down skips the title check when the array is
            // empty.
            paperTitleStyles = GlobalVariable.table_style.Select("c_StyleName ='" + paperTitleName + "' and c_Level = '1'");
            // Unlike the paper-title row, the abstract's level 0 and level -1 rows and the keyword
            // style row must exist, or indexing [0] throws.
            var commonStyle = GlobalVariable.table_style.Select("c_StyleName ='" + abstractName + "' and c_Level = '0'")[0];
            var bodyStyle = GlobalVariable.table_style.Select("c_StyleName ='" + abstractName + "' and c_Level = '-1'")[0];
            var abstractKeyWordStyle = GlobalVariable.table_style.Select("c_StyleName ='" + abstractKeyWordName + "'")[0];
            // 摘要的运行期查找字段
            string abstractPattern = SQliteOperator.getElement(GlobalVariable.table_component.Select("c_ComponentName ='" + abstractName + "'")[0], "c_KeyWords", "");
            // 关键词的运行期查找字段
            string keyWordPattern = SQliteOperator.getElement(GlobalVariable
                        .table_component.Select("c_ComponentName ='" + abstractKeyWordName + "'")[0], "c_KeyWords", "");
            // The word limit is a "lower,upper" pair with "0,100" passed as the default. Both
            // parts go through int.Parse below, so a stored value without a comma or with
            // non-numeric parts throws there.
            string keyWordWordLimit = SQliteOperator.getElement(GlobalVariable.
                        table_component.Select("c_ComponentName ='" + abstractKeyWordName + "'")[0], "c_WordLimit", "0,100");
            // The connector is used as the regex for Regex.Split. It is read from the keyword
            // style row, with a single space as the default.
            string keyWordConnector = SQliteOperator.getElement(abstractKeyWordStyle, "c_SQNConnector", " ");
            // Whitespace is removed from the keyword pattern before it is matched against the text
            // returned by GetFullTextTrimAll.
            keyWordPattern = System.Text.RegularExpressions.Regex.Replace(keyWordPattern, @"\s", "");

            Microsoft.Office.Interop.Word.Paragraphs paragraphs = abstractRange.Paragraphs;
            // Set once the keyword line is seen. The loop breaks there, so paragraphs after the
            // keywords are not checked by this routine.
            bool hasFound = false;
            foreach (Microsoft.Office.Interop.Word.Paragraph p in paragraphs)
            {
                string comment = "";
                // 获取除空格外的文本
                string fullText = GlobalFunction.GetFullTextTrimAll(p);
                // 当且仅当该段不为空段时检查
                if (fullText.Length != 0)
                {
                    // 校验关键词
                    if (System.Text.RegularExpressions.Regex.IsMatch(fullText, "^" + keyWordPattern))
                    {
                        // The keyword test comes before the abstract-heading test, so a paragraph
                        // matching both is handled as the keyword line.
                        hasFound = true;
                        // 从正文获取关键词数组
                        string[] keyWord = System.Text.RegularExpressions.Regex.Split(System.Text.RegularExpressions.Regex
                                .Replace(fullText, keyWordPattern + @"[\s:：]*", ""), keyWordConnector);
                        // 从关键字附属条件获取关键词数量下限和上限
                        string[] keyWordCount = System.Text.RegularExpressions.Regex.Split(keyWordWordLimit, ",");
                        // Example: with limit "3,5", connector "；" and a pattern matching the
                        // label in "关键词：格式；排版；论文", removing the label and colon leaves "格式；排版；论文".
                        // That splits into 3 items and passes; a trailing connector would add an
                        // empty fourth item.
                        int keyWordLowerLimit = int.Parse(keyWordCount[0]);
                        int keyWordUpperLimit = int.Parse(keyWordCount[1]);
                        if (keyWord.Length < keyWordLowerLimit || keyWord.Length > keyWordUpperLimit)
                        {
                            // The message echoes the raw limit values and the connector exactly as
                            // stored.
                            comment += "错误:关键词应设置为" + keyWordCount[0] + "-" + keyWordCount[1] + "个单词或专业术语，之间用" + keyWordConnector + "分开\n";
                            GlobalVariable.styleErrorCount++;
                        }

                        comment += ParagraphStyleCheck(abstractKeyWordStyle, p);
                        comment += RangeStyleCheck(abstractKeyWordStyle, p.Range);
                        if (comment != "")
                        {
                            // The keyword paragraph gets its comment here because the break below
                            // skips the shared AddComment at the end of the loop body.
                            SystemOperator.AddComment(p.Range, comment);
                        }
                        break;
                    }
                    // 校验摘要
                    else if (System.Text.RegularExpressions.Regex.IsMatch(fullText, "^" + abstractPattern + "$"))
                    {
                        // The abstract heading must match the stored pattern over its whole text,
                        // since the pattern is anchored at both ends.
                        comment += ParagraphStyleCheck(commonStyle, p);
                        comment += RangeStyleCheck(commonStyle, p.Range);

                        #region 判断是否换页,换页去找论文标题对应的style
                        Microsoft.Office.Interop.Word.Paragraph previousParagraph;
                        previousParagraph = p.Previous(Type.Missing);
                        // Walks back over empty paragraphs to the nearest one with text, which is
                        // then checked against the paper-title style.
                        while (previousParagraph != null && GlobalFunction.GetFullTextTrimAll(previousParagraph).Length == 0)
                        {
                            previousParagraph = previousParagraph.Previous(Type.Missing);
                        }

                        // Nothing is checked when the heading is the first non-empty paragraph in
                        // the document or when the style table has no paper-title row.
                        if (previousParagraph != null && paperTitleStyles.Length != 0)
                        {
                            // 上一个有效段段落
                            string previousParagraphCheckComment = "";
                            // ChapterNewPage compares the title with its own predecessor, so it is
                            // the title, not the abstract heading, that is expected to start the
                            // page.
                            previousParagraphCheckComment += ChapterNewPage(previousParagraph);
                            previousParagraphCheckComment += ParagraphStyleCheck(paperTitleStyles[0], previousParagraph);
                            previousParagraphCheckComment += RangeStyleCheck(paperTitleStyles[0], previousParagraph.Range);
                            // 添加批注
                            if (previousParagraphCheckComment != "")
                            {
                                // The title's problems are attached to the abstract heading's
                                // range, not the title paragraph, as a comment separate from the
                                // heading's own.
                                SystemOperator.AddComment(p.Range, previousParagraphCheckComment);
                            }
                        }

                        #endregion

                    }
                    else
                    {
                        // Every other non-empty paragraph before the keyword line is treated as
                        // abstract body text.
                        comment += ParagraphStyleCheck(bodyStyle, p);
                        comment += RangeStyleCheck(bodyStyle, p.Range);
                        comment += BodyTextHeaderBlankCheck(p);
                    }

                    // 添加批注
                    if (comment != "")
                    {
                        SystemOperator.AddComment(p.Range, comment);
                    }
                }
            }
            // Reported on the section's first paragraph when the loop ends without ever matching
            // the keyword pattern.
            if (!hasFound)
            {
                SystemOperator.AddComment(paragraphs.First.Range, "错误:关键词缺失，请补充后重新检查\n");
                GlobalVariable.styleErrorCount++;
            }
        }

        // 默认检查
        public static void DefaultCheck(Microsoft.Office.Interop.Word.Range componentRange, string componentName)
        {
            DataRow[] commonStyles, bodyStyles;
            commonStyles = GlobalVariable.table_style.Select("c_StyleName ='" + componentName + "' and c_Level = '0'");
            bodyStyles = GlobalVariable.table_style.Select("c_StyleName ='" + componentName + "' and c_Level = '-1'");
            // A component without both a level 0 heading row and a level -1 body row is skipped
            // without any comment.
            if (commonStyles.Length == 0 || bodyStyles.Length == 0) { return; }

            var commonStyle = commonStyles[0];
            var bodyStyle = bodyStyles[0];
            // The heading pattern is the component's c_KeyWords, with componentName passed as the
            // default, anchored to the whole paragraph text.
            string keyWord = "^" +
                SQliteOperator.getElement(GlobalVariable.table_component.Select("c_ComponentName='" + componentName + "'")[0], "c_KeyWords", componentName)
                + "$";

            if (componentName == "结论")
            {
                // For "结论" an optional chapter prefix of Arabic digits or the characters 一 to 十 is
                // allowed, e.g. "第五章结论" or "第5章结论".
                keyWord = "^(第[0-9一二三四五六七八九十]+章)?" + SQliteOperator.getElement(GlobalVariable.table_component.Select("c_ComponentName='" + componentName + "'")[0], "c_KeyWords", componentName) + "$";
            }

            // Only the first paragraph matching the heading pattern is checked as the heading;
            // later matches are checked as body text.
            bool hasFound = false;
            foreach (Microsoft.Office.Interop.Word.Paragraph p in componentRange.Paragraphs)
            {
                string comment = "";
                // 获取除空格外的文本
                string fullText = GlobalFunction.GetFullTextTrimAll(p);

                // 特殊处理:如果当前检查的处于最大序章节且检查到了章节结尾,就停止检查
                if (componentName == GlobalVariable.MaxSeqComponentName        // 并且当前检查的部分是目前章节序号最大的部分
                    && IsEndOfChapter(p)      // 并且当前终止
                    )
                {
                    // This test comes before the empty-paragraph test, so a blank line or page
                    // break that ends the highest-numbered component also stops the scan, and
                    // nothing after it in the bookmark is checked.
                    return;
                }


                // 当且仅当该段不为空段时检查
                if (fullText.Length != 0)
                {
                    // 检查标题
                    if (System.Text.RegularExpressions.Regex.IsMatch(fullText, keyWord)
                        && hasFound == false)
                    {
                        hasFound = true;
                        comment += ParagraphStyleCheck(commonStyle, p);
                        comment += RangeStyleCheck(commonStyle, p.Range);
                        // Headings of these components are also required to start on a new page.
                        comment += ChapterNewPage(p);
                    }
                    else
                    {
                        // Body paragraphs get the leading-blank check before the style checks, so
                        // that message comes first.
                        comment += BodyTextHeaderBlankCheck(p);
                        comment += ParagraphStyleCheck(bodyStyle, p);
                        comment += RangeStyleCheck(bodyStyle, p.Range);
                    }

                    // 添加批注
                    if (comment != "")
                    {
                        SystemOperator.AddComment(p.Range, comment);
                    }
                }
            }
        }


        /// <summary>
        /// 检查段落的对齐、行距、段前后间距、左右缩进和字符缩进（避免将本该是字符缩进的误判为距离）
        /// </summary>
        public static string ParagraphStyleCheck(DataRow style, Microsoft.Office.Interop.Word.Paragraph p)
        {
            // Collects every paragraph-level mismatch into one string. A DBNull column in the
            // style row means the property is not constrained, and its check is skipped.
            string paragraphHint = "";
            if (Convert.IsDBNull(style["c_Alignment"]) == false)
            {
                // The comparison is on text: Alignment.ToString() yields the enum member name, so
                // c_Alignment must hold values in that same form.
                if (p.Alignment.ToString() != style["c_Alignment"].ToString())
                {
                    paragraphHint += "错误:对齐不对,请设置为" + GlobalFunction.AlignmentToPlainText(style["c_Alignment"].ToString()) + "\n";
                }
            }
            #region "行距"

            float thisData;

            if (Convert.IsDBNull(style["c_LineSpacing"]) == false)
            {
                thisData = p.LineSpacing;
                // Float values are compared as exact text: a stored "20" equals 20f.ToString(),
                // but a stored "20.0" would not.
                if (thisData.ToString() != style["c_LineSpacing"].ToString())
                {
                    paragraphHint += "错误:行间距不对,请设置为" + style["c_LineSpacing"].ToString() + "磅 (若要设置为多倍行距请按12磅=1行修改)\n";
                }
            }
            if (Convert.IsDBNull(style["c_LineSpacingRule"]) == false)
            {
                if (p.LineSpacingRule.ToString() != style["c_LineSpacingRule"].ToString())
                {
                    string plainText = GlobalFunction.LineSpacingRuleToPlainText(style["c_LineSpacingRule"].ToString());
                    paragraphHint += "错误:行间距类型不对,请设置为" + plainText;
                    if (plainText == "多倍行距")
                    {
                        // Example: c_LineSpacing 18 gives 18 / 12 = 1.5, so the hint reads "多倍行距
                        // 1.5行". This step parses c_LineSpacing even when only the rule column was
                        // checked, so that column has to be numeric for multiple-line styles.
                        var co = float.Parse(style["c_LineSpacing"].ToString()) / 12.0f;
                        paragraphHint += " " + co.ToString() + "行";
                    }
                    paragraphHint += "\n";
                }
            }
            if (Convert.IsDBNull(style["c_LineUnitBefore"]) == false)
            {
                // Spacing before and after is read in line units, matching the "行" unit in the
                // messages.
                thisData = p.LineUnitBefore;
                if (thisData.ToString() != style["c_LineUnitBefore"].ToString())
                {
                    paragraphHint += "错误:段前间距不对,请设置为" + style["c_LineUnitBefore"].ToString() + "行\n";
                }
            }
            if (Convert.IsDBNull(style["c_LineUnitAfter"]) == false)
            {
                thisData = p.LineUnitAfter;
                if (thisData.ToString() != style["c_LineUnitAfter"].ToString())
                {
                    paragraphHint += "错误:段后间距不对,请设置为" + style["c_LineUnitAfter"].ToString() + "行\n";
                }
            }
            #endregion "行距"

            #region "左右首行"

            if (Convert.IsDBNull(style["c_LeftIndent"]) == false)
            {
                thisData = p.LeftIndent;
                // Point-based indents pass within 0.01 of the stored value, e.g. a measured 21.004
                // against a stored 21 passes.
                if (Math.Abs(float.Parse(thisData.ToString()) - float.Parse(style["c_LeftIndent"].ToString())) > 0.01)
                {
                    paragraphHint += "错误:左缩进错误，应为" + style["c_LeftIndent"].ToString() + "磅。是否设置的单位为非字符的单位？\n";
                }
            }

            if (Convert.IsDBNull(style["c_CharacterUnitLeftIndent"]) == false)
            {
                thisData = p.CharacterUnitLeftIndent;
                // Character-unit indents are compared as exact text, like the spacing values.
                if (thisData.ToString() != style["c_CharacterUnitLeftIndent"].ToString())
                {
                    paragraphHint += "错误:左缩进错误，应为" + style["c_CharacterUnitLeftIndent"].ToString() + "字符。是否设置的单位为非字符的单位？\n";
                }
            }

            if (Convert.IsDBNull(style["c_RightIndent"]) == false)
            {
                thisData = p.RightIndent;
                if (Math.Abs(float.Parse(thisData.ToString()) - float.Parse(style["c_RightIndent"].ToString())) > 0.01)
                {
                    paragraphHint += "错误:右缩进错误，应为" + style["c_RightIndent"].ToString() + "磅。是否设置的单位为非字符的单位？\n";
                }
            }

            if (Convert.IsDBNull(style["c_CharacterUnitRightIndent"]) == false)
            {
                thisData = p.CharacterUnitRightIndent;
                if (thisData.ToString() != style["c_CharacterUnitRightIndent"].ToString())
                {
                    paragraphHint += "错误:右缩进错误，应为" + style["c_CharacterUnitRightIndent"].ToString() + "字符。是否设置的单位为非字符的单位？\n";
                }
            }

            if (Convert.IsDBNull(style["c_FirstLineIndent"]) == false)
            {
                thisData = p.FirstLineIndent;
                if (Math.Abs(float.Parse(thisData.ToString()) - float.Parse(style["c_FirstLineIndent"].ToString())) > 0.01)
                {
                    paragraphHint += "错误:首行缩进错误，应为" + style["c_FirstLineIndent"].ToString() + "磅。是否设置的单位为非字符的单位？\n";
                }
            }
            if (Convert.IsDBNull(style["c_CharacterUnitFirstLineIndent"]) == false)
            {
                thisData = p.CharacterUnitFirstLineIndent;
                if (thisData.ToString() != style["c_CharacterUnitFirstLineIndent"].ToString())
                {
                    paragraphHint += "错误:首行缩进错误，应为" + style["c_CharacterUnitFirstLineIndent"].ToString() + "字符。是否设置的单位为非字符的单位？\n";
                }
            }

            #endregion "左右首行"

            // The error count rises once per paragraph however many properties failed, unlike
            // RangeStyleCheck, which counts most failures one by one.
            if (paragraphHint != "") { GlobalVariable.styleErrorCount++; }
            return paragraphHint;
        }

        /// <summary>
        /// 检查范围部分的字体
        /// </summary>
        public static string RangeStyleCheck(DataRow style, Microsoft.Office.Interop.Word.Range range)
        {
            // A range whose text is the paragraph mark plus cell-end marker returns an empty
            // result with no checks.
            if (range.End - range.Start <= 1 && range.Text == "\r\u0007")
            {
                return "";
            }


            string fontHint = "";
            #region "字体"
            #region "字体"

            if (Convert.IsDBNull(style["c_NameAscii"]) == false)
            {
                // Word returns an empty font name when a range mixes fonts; that case is labelled
                // 混合字体 in the message.
                if (range.Font.NameAscii.ToString() != style["c_NameAscii"].ToString())
                {
                    string currNameAscii = range.Font.NameAscii.ToString() == "" ? "混合字体" : range.Font.NameAscii.ToString();
                    // Mixed Latin fonts in a range that contains OMath objects produce only a
                    // reminder and leave the error count unchanged.
                    if (currNameAscii == "混合字体" && range.OMaths.Count != 0)
                    {
                        fontHint += "提醒:检测到此段英文字体设置不对,请使用菜单栏的“字体”将此段整体的英文字体设置为" + style["c_NameAscii"].ToString() + "，当前是: " + currNameAscii + "\n";
                    }
                    else
                    {
                        fontHint += "错误:检测到此段英文字体设置不对,请使用菜单栏的“字体”将此段整体的英文字体设置为" + style["c_NameAscii"].ToString() + "，当前是: " + currNameAscii + "\n";
                        GlobalVariable.styleErrorCount++;
                    }
                }
            }

            if (Convert.IsDBNull(style["c_NameFarEast"]) == false)
            {
                if (range.Font.NameFarEast.ToString() != style["c_NameFarEast"].ToString())
                {
                    string currNameFarEast = range.Font.NameFarEast.ToString() == "" ? "混合字体" : range.Font.NameFarEast.ToString();
                    fontHint += "错误:检测到此段中文字体设置不对,请使用菜单栏的“字体”将此段整体的中文字体设置为" + style["c_NameFarEast"].ToString() + "，当前是: " + currNameFarEast + "\n";
                    GlobalVariable.styleErrorCount++;
                }
            }

            // The font size is converted to text once and then compared with c_Size as text.
            string currSize = GlobalFunction.PointsToPlainText(range.Font.Size);

            if (Convert.IsDBNull(style["c_Size"]) == false)
            {
                if (currSize != style["c_Size"].ToString())
                {
                    // For this return value the hint reports an uneven size in the paragraph
                    // instead of a wrong size, and the error count is not raised.
                    if (currSize == "9999999")
                    {
                        fontHint += "错误:段落字体大小不统一，请检查段落字体大小\n";
                    }
                    else
                    {
                    fontHint += "错误:字体大小不对,请设置为" + style["c_Size"].ToString() + "\n";
                    GlobalVariable.styleErrorCount++;
                    }
                }
            }

            #endregion "字体"

            #region "字体特效"

            // Spacing and scaling are compared as text with the stored values.
            if (Convert.IsDBNull(style["c_FontSpacing"]) == false)
            {
                if (range.Font.Spacing.ToString() != style["c_FontSpacing"].ToString())
                {
                    fontHint += "错误:字体间距不对，请改为" + style["c_FontSpacing"].ToString() + "磅(正值为加宽，负值为紧缩，0为标准)\n";
                    GlobalVariable.styleErrorCount++;
                }
            }
            if (Convert.IsDBNull(style["c_Scaling"]) == false)
            {
                if (range.Font.Scaling.ToString() != style["c_Scaling"].ToString())
                {
                    fontHint += "错误:字体缩放不对，请改为" + style["c_Scaling"].ToString() + "%\n";
                    GlobalVariable.styleErrorCount++;
                }
            }
            if (Convert.IsDBNull(style["c_Italic"]) == false)
            {
                // Word's tri-state font flags use -1 for on and 0 for off. A mismatch is reported
                // only when the flag is plainly opposite to the stored "TRUE" or "FALSE", and that
                // text comparison is case-sensitive.
                if ((range.Font.Italic == -1 && style["c_Italic"].ToString() == "FALSE")
                    || (range.Font.Italic == 0 && style["c_Italic"].ToString() == "TRUE"))
                {
                    fontHint += "错误:字体倾斜设置不对 ";
                    GlobalVariable.styleErrorCount++;
                    if (range.Italic == (int)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
                    {
                        fontHint += "此段字体设置了混合倾斜\n";
                    }
                    else
                    {
                        fontHint += "\n";
                    }
                }
            }
            if (Convert.IsDBNull(style["c_Bold"]) == false)
            {
                // Bold is read from range.Bold instead of range.Font, using the same -1 and 0
                // convention.
                if ((range.Bold == -1 && style["c_Bold"].ToString() == "FALSE")
                    || (range.Bold == 0 && style["c_Bold"].ToString() == "TRUE"))
                {
                    fontHint += "错误:字体加粗不对 ";
                    GlobalVariable.styleErrorCount++;
                    if (range.Bold == (int)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
                    {
                        fontHint += "错误:此段字体设置了混合加粗\n";
                    }
                    else
                    {
                        fontHint += "\n";
                    }
                }
            }

            if (Convert.IsDBNull(style["c_StrikeThrough"]) == false)
            {
                if ((range.Font.StrikeThrough == -1 && style["c_StrikeThrough"].ToString() == "FALSE")
                    || (range.Font.StrikeThrough == 0 && style["c_StrikeThrough"].ToString() == "TRUE"))
                {
                    fontHint += "错误:字体删除线设置不对 ";
                    GlobalVariable.styleErrorCount++;
                    if (range.Font.StrikeThrough == (int)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
                    {
                        fontHint += "错误:此段字体设置了混合删除线\n";
                    }
                    else
                    {
                        fontHint += "\n";
                    }
                }
            }
            if (Convert.IsDBNull(style["c_DoubleStrikeThrough"]) == false)
            {
                if ((range.Font.DoubleStrikeThrough == -1 && style["c_DoubleStrikeThrough"].ToString() == "FALSE")
                    || (range.Font.DoubleStrikeThrough == 0 && style["c_DoubleStrikeThrough"].ToString() == "TRUE"))
                {
                    fontHint += "错误:字体删除线设置不对 ";
                    GlobalVariable.styleErrorCount++;
                    if (range.Font.DoubleStrikeThrough == (int)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
                    {
                        fontHint += "错误:此段字体设置了混合删除线\n";
                    }
                    else
                    {
                        fontHint += "\n";
                    }
                }
            }
            if (Convert.IsDBNull(style["c_UnderLine"]) == false)
            {
                // Underline is compared as the text of its enum value against c_UnderLine.
                if (range.Font.Underline.ToString() != style["c_UnderLine"].ToString())
                {
                    fontHint += "错误:字体下划线设置不对\n";
                    GlobalVariable.styleErrorCount++;
                }
            }
            if (Convert.IsDBNull(style["c_Hidden"]) == false)
            {
                if ((range.Font.Hidden == -1 && style["c_Hidden"].ToString() == "FALSE")
                    || (range.Font.Hidden == 0 && style["c_Hidden"].ToString() == "TRUE"))
                {
                    fontHint += "错误:字体隐藏设置不对 ";
                    GlobalVariable.styleErrorCount++;
                    if (range.Font.Hidden == (int)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
                    {
                        fontHint += "错误:此段字体设置了混合隐藏\n";
                    }
                    else
                    {
                        fontHint += "\n";
                    }
                }
            }

            //字体颜色的检测,注意\r
            fontHint += FontColorCheck(range, style);

            #endregion "字体特效"
            #endregion "字体"
            return fontHint;
        }

        // 检查字体颜色
        public static string FontColorCheck(Microsoft.Office.Interop.Word.Range range, DataRow style)
        {
            string fontColorHint = "";
            // A null c_FontColor falls back to 黑色, and the automatic color is accepted as black in
            // the match test below.
            var fontColor = SQliteOperator.getElement(style, "c_FontColor", "黑色");//自动颜色就是黑色

            # region 要求检查的字体颜色(白色，黑色，……之类的枚举量)的字体颜色,判断范围中的字体颜色
            //把要求检查是否满足的字体颜色枚举量给出来
            Microsoft.Office.Interop.Word.WdColor fontColor_Need = GlobalFunction.ColorPlainTextToWdColor(fontColor);
            bool isMatch = false;
            bool foundInList = false;
            // foundInList is true only when the range color equals a named WdColor member, so any
            // other RGB value never produces a color error here.
            foreach (Microsoft.Office.Interop.Word.WdColor cur in System.Enum.GetValues(typeof(Microsoft.Office.Interop.Word.WdColor)))
            {
                if (range.Font.Color == cur)
                {
                    foundInList = true;
                    break;
                }
            }
            if (range.Font.Color == fontColor_Need
                || (range.Font.Color == Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic && fontColor == "黑色")
                )
            {
                isMatch = true;
            }
            // Mixed colors give only a reminder and do not raise the error count.
            if (range.Font.Color == (Microsoft.Office.Interop.Word.WdColor)Microsoft.Office.Interop.Word.WdConstants.wdUndefined)
            {
                fontColorHint += "提醒:此段字体颜色设置了混合颜色，若误判，请忽略此信息或全选此段并使用菜单栏的\"字体\"调整成正确颜色\n";
            }
            // An error is reported only when the color is a named member and is neither the
            // required color nor automatic standing in for black.
            if (foundInList && !isMatch)
            {
                fontColorHint += "错误:字体颜色不对,应采用" + fontColor + "\n";
                GlobalVariable.styleErrorCount++;
            }


            #endregion
            return fontColorHint;
        }

        // 检查正文标题的样式(大纲级别)类型章/节
        public static string IsMainBodyTitle(Microsoft.Office.Interop.Word.Paragraph p, string title)
        {
            // Returns "Title0" to "Title3", "BodyText", or an empty string. Outline-level comments
            // are added directly to the paragraph here, separate from the comment MainBodyCheck
            // builds.
            string type = "BodyText";
            // Chapter detection is tested first; IsChapterTitle returning anything other than -1
            // makes the paragraph a chapter heading.
            if (GlobalFunction.IsChapterTitle(p, title) != -1)
            {
                type = "Title0";
                if (p.OutlineLevel != Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevel1)
                {
                    SystemOperator.AddComment(p.Range, "错误:章标题应采用大纲1级\n");
                    GlobalVariable.styleErrorCount++;
                }
            }
            else
            {
                // IsSubTitle results 2, 3 and 4 map to Title1 to Title3 and must carry outline
                // levels 2 to 4.
                int subtitleType = GlobalFunction.IsSubTitle(p, title);
                if (subtitleType == 2)
                {
                    type = "Title1";
                    if (p.OutlineLevel != Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevel2)
                    {
                        SystemOperator.AddComment(p.Range, "错误:二级节标题应采用大纲2级\n");
                        GlobalVariable.styleErrorCount++;
                    }
                }
                else if (subtitleType == 3)
                {
                    type = "Title2";
                    if (p.OutlineLevel != Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevel3)
                    {
                        SystemOperator.AddComment(p.Range, "错误:三级节标题应采用大纲3级\n");
                        GlobalVariable.styleErrorCount++;
                    }
                }
                else if (subtitleType == 4)
                {
                    type = "Title3";
                    if (p.OutlineLevel != Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevel4)
                    {
                        SystemOperator.AddComment(p.Range, "错误:四级节标题应采用大纲4级\n");
                        GlobalVariable.styleErrorCount++;
                    }
                }
                // 颠倒过来判断:如果既不是章，又不是节，又挂了大纲说明可能把格式弄乱了
                else if (p.OutlineLevel != Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevelBodyText)
                {
                    // An empty type leads MainBodyCheck to skip all style checks for this
                    // paragraph, so only this comment remains.
                    type = "";
                    SystemOperator.AddComment(p.Range, "错误:无法判断该段的类型，可能的原因是:\n"
                        + "1.该段是标题但书写格式有误(如符号错误、缺少题名)\n"
                        + "2.该段是正文但设置了大纲级别\n");
                    GlobalVariable.styleErrorCount++;
                }
            }
            return type;
        }

        // 检查章节新页
        public static string ChapterNewPage(Microsoft.Office.Interop.Word.Paragraph p)
        {
            // A heading whose end page equals the page of the paragraph before it has not started
            // a new page. Example: previous paragraph ends on page 7 and heading on page 7 gives
            // the error; heading on page 8 passes.
            string pageBreakHint = "";
            var lastP = p;
            try
            {
                // The document's first paragraph has no predecessor, so it never gets this error;
                // a failure while reading page numbers yields no message.
                lastP = p.Previous(Type.Missing);
                if ((lastP != null) && p.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber]
                    == lastP.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber])
                {
                    pageBreakHint += "错误:每章应重启一页,章标题应位于第一行\n";
                    GlobalVariable.styleErrorCount++;
                }
            }
            catch (Exception)
            {
                // 取页码失败时不处理，对检查结果没有影响
            }

            return pageBreakHint;
        }

        /// <summary>
        /// 检查正文段落开头是否有空格
        /// </summary>
        /// <param name="p"></param>
        public static string BodyTextHeaderBlankCheck(Microsoft.Office.Interop.Word.Paragraph p)
        {
            // The raw text is tested first. Only if it starts with whitespace are formulas removed
            // and the test repeated, so leading whitespace that comes only from equation text is
            // not reported.
            if (p.OutlineLevel == Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevelBodyText
                && System.Text.RegularExpressions.Regex.IsMatch(p.Range.Text, @"^\s+"))
            {
                string trimedText = SubOMathInParagraph(p);
                if (p.OutlineLevel == Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevelBodyText
                && System.Text.RegularExpressions.Regex.IsMatch(trimedText, @"^\s+"))
                {
                    GlobalVariable.styleErrorCount++;
                    return "错误:检测到正文部分段落开头有空格，请用首行缩进代替\n";
                }
            }

            return "";
        }

        // 正文标题结尾不能有标点符号
        public static string MainBodyTitleEndCheck(Microsoft.Office.Interop.Word.Paragraph p)
        {
            string comment = "";
            // Trim drops the paragraph mark and surrounding whitespace, so the last character
            // tested is the last visible one.
            string fullText = p.Range.Text.Trim();
            // Example: "1.2 研究方法。" ends in 。 and gets the error, while "1.2 研究方法" passes. The
            // character class covers Chinese and ASCII punctuation as well as brackets and other
            // symbols.
            var match = System.Text.RegularExpressions.Regex.Match
                (
                    fullText.Substring(fullText.Length - 1, 1),
                    // 符号
                    @"[ \[ \] \^ \-_*×――(^)（^）$%~!@#$…&%￥—+=<>《》!！??？:：•`·、。，；,.;\""‘’“”*/-]"
                );
            if (match.Success == true)
            {
                comment = "错误:标题结尾不应有标点符号，请检查\n";
                GlobalVariable.styleErrorCount++;
            }
            return comment;
        }

        // 章节大标题(章)序号检查
        public static string ChapterSequenceCheck(string fullText, int level)
        {
            string comment = "";
            string currSeq = "";

            // 包含了章顺序为0的时候
            switch (level)
            {
                // Starting a chapter resets all deeper counters, and each level resets the levels
                // below it, as in outline numbering.
                case 0:
                    GlobalVariable.Title[0]++;
                    GlobalVariable.Title[1] = GlobalVariable.Title[2] = GlobalVariable.Title[3] = 0;
                    break;
                case 1:
                    GlobalVariable.Title[1]++;
                    GlobalVariable.Title[2] = GlobalVariable.Title[3] = 0;
                    break;
                case 2:
                    GlobalVariable.Title[2]++;
                    GlobalVariable.Title[3] = 0;
                    break;
                case 3:
                    GlobalVariable.Title[3]++;
                    break;
            }

            if (level == 0)
            {
                int currNum = -1;
                try
                {
                    // Example: counter 10 has two digits, so two characters after the first are
                    // parsed, and "第10章..." yields 10. A parse failure leaves -1, which never
                    // equals the counter, so the expected number is reported.
                    currNum = int.Parse(fullText.Substring(1, GlobalVariable.Title[0].ToString().Length));
                }
                catch { }
                if (currNum != GlobalVariable.Title[0])
                {
                    comment += "错误:章序号错误，应为“" + GlobalVariable.patternTitlePrefix[0] + GlobalVariable.Title[0].ToString() +
                        System.Text.RegularExpressions.Regex.Replace(GlobalVariable.patternTitleSuffix[0], @"\s+", "") +
                        "”，请更正。如误报，请核实上一条标题写法是否有错误\n";
                }
            }
            else
            {
                // Builds the full dotted number from the counters, e.g. Title = 2, 3, 1 at level 2
                // gives "2.3.1", and the heading text must start with it.
                for (int i = 0; i < level; i++)
                {
                    currSeq += GlobalVariable.Title[i].ToString();
                    currSeq += ".";
                }
                currSeq += GlobalVariable.Title[level].ToString();
                if (!fullText.StartsWith(currSeq, StringComparison.Ordinal))
                {
                    comment = "错误:节序号错误，应为“" + GlobalVariable.patternTitlePrefix[level] + currSeq +
                        System.Text.RegularExpressions.Regex.Replace(GlobalVariable.patternTitleSuffix[level], @"\s+", "") +
                        "”，请更正。如误报，请核实上一条标题写法是否有错误\n";
                }
            }
            if (comment.Length > 0)
            {
                // One increment per heading whose number is wrong.
                GlobalVariable.styleErrorCount++;
            }

            return comment;
        }

        // 正文标题和题名之间的空格/不应有空格
        public static string MainBodyTitleBlankCheck(DataRow style, Microsoft.Office.Interop.Word.Paragraph p, string pattern)
        {
            string comment = "";
            // The pattern is one of the patternTitleNOnly values passed in by MainBodyCheck; an
            // empty match means the heading's number prefix could not be recognised.
            string fullText = GlobalFunction.GetFullTextTrim(p);
            var match = System.Text.RegularExpressions.Regex.Match(fullText, pattern);
            if (match.Value.Length <= 0)
            {
                GlobalVariable.styleErrorCount++;
                return "错误:标题序号格式错误，请检查序号和文字间是否存在缺少空格或其它符号\n";
            }
            // After the matched prefix is removed, any whitespace left at the start lies between
            // the number and the title text.
            fullText = fullText.Replace(match.Value, "");
            match = System.Text.RegularExpressions.Regex.Match(fullText, @"^\s+");
            if (match.Value.Length != 0)
            {
                comment += "错误:标题序号和题目之间存在多余空格，请检查\n";
                GlobalVariable.styleErrorCount++;
            }

            return comment;
        }

        /// <summary>
        /// 筛出段落文本中的公式并返回去除公式后的文本
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string SubOMathInParagraph(Microsoft.Office.Interop.Word.Paragraph p)
        {
            List<Microsoft.Office.Interop.Word.OMath> oMaths = new List<Microsoft.Office.Interop.Word.OMath>();
            foreach (Microsoft.Office.Interop.Word.OMath oMath in p.Range.OMaths) { oMaths.Add(oMath); }
            string trimedText = p.Range.Text;
            // 排个序，规避删除尾部产生的字数变化影响前面待删除的内容范围
            oMaths.Sort((a, b) => a.Range.Start < b.Range.Start ? 1 : a.Range.Start > b.Range.Start ? -1 : 0);
            // If an offset falls outside the string, Remove throws, and the text trimmed up to
            // that point is returned.
            try
            {
                foreach (Microsoft.Office.Interop.Word.OMath oMath in oMaths)
                {
                    // Offsets are document positions made relative to the paragraph start.
                    // Example: formulas at relative offsets 5 and 20 are removed from 20 first, so
                    // offset 5 still points at the right characters.
                    trimedText = trimedText.Remove(oMath.Range.Start - p.Range.Start, oMath.Range.Text.Length);
                }
            }
            catch (Exception ex)
            {
                /*不用处理区间变化的问题是因为删除公式不会直接影响段落长度*/
            }

            return trimedText;
        }

        /// <summary>
        /// 检测段落是否是当前部分(章)的结尾
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static bool IsEndOfChapter(Microsoft.Office.Interop.Word.Paragraph p)
        {
            // 分页符判断
            if (System.Text.RegularExpressions.Regex.IsMatch(p.Range.Text, @"\f"))
            {
                // A form feed in the paragraph text, which is how Word stores a page break, counts
                // as the end of the chapter.
                return true;
            }

            // 尾部后的段(此段为当前检查段的下一段)和当前段页码不同,判定章节末尾
            int currParagraphPage = p.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber];
            // 处理参考文献后空行下移的情况
            Microsoft.Office.Interop.Word.Paragraph curr = p;
            // The walk starts at p itself, so it only moves when p is an empty paragraph. It then
            // stops at the first paragraph with other text, or at the last paragraph.
            while (curr.Next(Type.Missing) != null
            && curr.Range.Text == "\r"
               )
            {
                curr = curr.Next(Type.Missing);
            }
            int targetPage = curr.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber];

            // Example: p is empty on page 12, the next paragraph is empty too, and the first text
            // is on page 13, so the pages differ and the method returns true.
            if (currParagraphPage != targetPage
                || System.Text.RegularExpressions.Regex.IsMatch(curr.Range.Text, @"\f")/*次要判断，不是下一段页码发生了变化*/
             )
            {
                return true;
            }

            // 后面自然空行的情况
            if (p.Next(Type.Missing) != null)
            {
                // targetPage now comes from the paragraph directly after p; if p is the last
                // paragraph, targetPage keeps the value from the walk.
                curr = p.Next(Type.Missing);
                targetPage = curr.Range.Information[Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber];
            }

            if (currParagraphPage == targetPage)
            {
                return false;
            }

            // When the page changes after p, the chapter ends only if p is an outline level 1
            // heading; otherwise the method returns false.
            if (p.OutlineLevel == Microsoft.Office.Interop.Word.WdOutlineLevel.wdOutlineLevel1)
            {
                return true;
            }

            return false;
        }
    }
}
