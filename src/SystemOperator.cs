/*
 * Locates the structural parts of a Word document, records chapter headings, checks that required
 * parts exist and are in order, bookmarks each part, and collects and writes review comments.
 * Initialize drives the sequence: it clears old bookmarks and plugin comments, matches paragraphs
 * against keyword patterns read from table_component, derives each part's character range, flags
 * missing or misordered parts, then bookmarks them. Other checkers read the shared static
 * components and chapters lists and queue findings through AddComment. Nothing reaches the
 * document until AddCommentToDocument runs, which also totals errors and saves results to the
 * database.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace 格式帮
{
    class SystemOperator
    {
        /// <summary>
        /// Share of the overall progress bar given to structure parsing. ComponentLocate sets
        /// classRunMaxStep to the paragraph count, so with 200 paragraphs each one adds 5/200 =
        /// 0.025 percent.
        /// </summary>
        public static float classRunTimePercent = 5;
        public static int classRunMaxStep = 1;
        /// <summary>
        /// Parts found in the document are moved to the front in the order they first appear;
        /// unmatched parts keep rangeStart -1 and sit behind them.
        /// </summary>
        public static List<Component> components = new List<Component>();
        //文章章节
        public static SortedList<int, int> chapters = new SortedList<int, int>();
        /// <summary>
        /// Order matters: bookmarks and old plugin comments are removed before parts are located,
        /// ranges must exist before the missing and order checks, and AddBookMarks relies on the
        /// final ranges. Returns true when a required part was not found.
        /// </summary>
        public static bool Initialize()
        {
            //初始化
            components.Clear();
            // Both lists are static and shared with other checkers, so a rerun must start empty or
            // entries from the previous run would remain.
            chapters.Clear();
            //删除全部书签
            DeleteAllBookmarks();
            //清除注释
            DeleteComment(true);
            //部分组件定位
            ComponentLocate();
            //检查是否缺少组件
            bool isLostComponent = CheckLostComponent();
            //检查组件顺序
            CheckComponentSequence();
            //添加书签
            AddBookMarks();
            return isLostComponent;
        }
        //删除全部书签
        public static void DeleteAllBookmarks()
        {
            foreach (Bookmark bookmark in GlobalVariable._document.Bookmarks)
            {
                bookmark.Delete();
            }
        }
        //文章章节记录
        //部分组件定位
        public static void ComponentLocate()
        {
            int maxSequence = 0;
            //检查数据库中有的组件
            foreach (DataRow row in GlobalVariable.table_component.Rows)
            {
                // Rows with no sequence value are not treated as document parts.
                if (!Convert.IsDBNull(row["c_Sequence"]))
                {
                    string componentName = row["c_componentName"].ToString();
                    string keyWords = row["c_KeyWords"].ToString();
                    string keyWordsPattern = row["c_KeyWords"].ToString();
                    // A part is required only when the column text is exactly TRUE; lowercase or
                    // any other value counts as optional.
                    bool isRequired = row["c_Required"].ToString() == "TRUE";
                    int sequence = int.Parse(row["c_Sequence"].ToString());
                    GlobalVariable.ComponentNames.Add(componentName);
                    if (sequence > maxSequence)
                    {
                        maxSequence = sequence;
                        GlobalVariable.MaxSeqComponentName = componentName;
                    }
                    // -1 marks a part not yet found; the end defaults to the end of the checked
                    // range and is narrowed later.
                    int rangeStart = -1;
                    int rangeEnd = GlobalVariable._range.End;
                    if (componentName == "正文")
                    {
                        string keyWordPrefix = "";
                        string keyWordSuffix = "";
                        // The body keyword is split at its numeral so that any chapter number
                        // matches: 第1章 splits into 第 and 章 and yields ^第[0-9一二三四五六七八九十]+章. A
                        // keyword with no numeral becomes the suffix after a required number; with
                        // more than two pieces only a leading number is required.
                        string[] keyWordParts = Regex.Split(keyWordsPattern, "[0-9一二三四五六七八九十]+");
                        if (keyWordParts.Length == 1) keyWordSuffix = keyWordParts[0];
                        if (keyWordParts.Length == 2)
                        {
                            keyWordPrefix = keyWordParts[0];
                            keyWordSuffix = keyWordParts[1];
                        }
                        keyWordsPattern = "^" + keyWordPrefix + "[0-9一二三四五六七八九十]+" + keyWordSuffix;
                    }
                    else if (componentName == "结论")
                    {
                        // The conclusion heading may carry a chapter prefix, as in 第5章结论, and must
                        // otherwise match the whole text.
                        keyWordsPattern = "^(第[0-9一二三四五六七八九十]+章)?" + keyWordsPattern + "$";
                    }
                    else
                    {
                        // Other parts must match the whole trimmed paragraph text, so a heading
                        // with extra words is not recognised.
                        keyWordsPattern = "^" + keyWordsPattern + "$";
                    }
                    components.Add(new Component(componentName, keyWords, keyWordsPattern, isRequired, sequence, rangeStart, rangeEnd));
                }
            }
            //遍历文章找到存在的组件
            TableOfContents toc = null;
            // Only the first table of contents is used; paragraphs lying wholly inside it are
            // skipped below.
            foreach (TableOfContents table in GlobalVariable._document.TablesOfContents)
            {
                toc = table; break;
            }
            classRunMaxStep = GlobalVariable._document.Paragraphs.Count;
            int index = 0;
            foreach (Paragraph paragraph in GlobalVariable._document.Paragraphs)
            {
                SystemOperator.UpdateProgress("结构解析", SystemOperator.classRunTimePercent / SystemOperator.classRunMaxStep);
                //排除Toc中的段落
                if (toc != null && toc.Range.Start <= paragraph.Range.Start && toc.Range.End >= paragraph.Range.End) continue;
                if (GlobalFunction.IsTableOrPic(paragraph)) continue;
                if (GlobalFunction.IsMathFormula(paragraph)) continue;
                string text = GlobalFunction.GetFullTextTrimAll(paragraph);
                if (text.Length == 0) continue;
                int chapterNum = GlobalFunction.IsChapterTitle(paragraph, text);
                if (chapterNum != -1)
                {
                    // Keyed by the paragraph start; a repeated chapter number is recorded once.
                    if(!chapters.ContainsValue(chapterNum))
                        chapters.Add(paragraph.Range.Start, chapterNum);
                }
                // Each part is matched once, at its first matching paragraph. On a match it is
                // swapped into slot index, so found parts end up at the front in document order,
                // and the part previously in that slot moves to slot i.
                for (int i = 0; i < components.Count; i++)
                {
                    Component component = components[i];
                    if (Regex.IsMatch(text, component.keyWordPattern) && component.rangeStart == -1)
                    {
                        component.rangeStart = paragraph.Range.Start;
                        Component temp = components[i]; components[i] = components[index]; components[index++] = temp;
                    }
                }
            }
            //确定组件范围
            int former = -1;
            // Found parts are contiguous at the front, so each ends one character before the next
            // found part starts and the last keeps the range end. With starts at 0, 300 and 900,
            // the first two end at 299 and 899.
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i].rangeStart != -1)
                {
                    if (former != -1)
                    {
                        components[former].rangeEnd = components[i].rangeStart-1;
                    }
                    former = i;
                }
            }
        }
        //检查是否缺少组件
        public static bool CheckLostComponent()
        {
            //缺少组件报错,添加批注
            Range firstParagraphRange = GlobalVariable._range.Paragraphs.First.Range;
            // Each missing required part gets its own comment, attached to the first paragraph of
            // the checked range because the part has no location.
            bool isLostComponent = false;
            foreach (Component component in components)
            {
                string comment = "错误:缺少 " + component.componentName + " 或无法识别";
                if (component.rangeStart == -1 && component.isRequired)
                {
                    isLostComponent = true;
                    AddComment(firstParagraphRange, comment);
                }
            }
            return isLostComponent;
        }
        //检查组件顺序
        public static void CheckComponentSequence()
        {
            //检查组件顺序
            List<Tuple<Component, int>> disSequence = new List<Tuple<Component, int>>();
            // Because found parts occupy the front of components, each tuple pairs a found part
            // with its document position, counting from 1.
            int comparedSequence = 1;
            foreach (Component component in components)
            {
                if (component.rangeStart != -1)
                {
                    disSequence.Add(new Tuple<Component, int>(components[comparedSequence-1], comparedSequence++));
                }
            }
            // Tuple sorting compares Item1 first through Component.CompareTo, so the list becomes
            // ordered by configured sequence while Item2 keeps the document position.
            disSequence.Sort();
            comparedSequence = 1;
            while (comparedSequence <= disSequence.Count)
            {
                // After sorting, slot p holds the part that should come p-th; a different document
                // position means it is out of place. With document order A (sequence 2) then B
                // (sequence 1), the sorted list is (B,2),(A,1), so B is told to be first and A
                // second.
                if (disSequence[comparedSequence-1].Item2 != comparedSequence)
                {
                    Component component = disSequence[comparedSequence - 1].Item1;
                    string comment = "错误:" + component.componentName + " 位置错误，应在第" + comparedSequence.ToString() + "个位置";
                    Range componentRange = GlobalVariable._document.Range(component.rangeStart, component.rangeEnd);
                    AddComment(componentRange, comment);
                }
                comparedSequence++;
            }
        }
        //添加书签
        public static void AddBookMarks()
        {
            //删除正文和结论之间的多余空格 将结论保存在正文内
            int mainBodyIndex = -1, conclusionIndex = -1;
            //添加书签
            for (int i = 0; i < components.Count; i++)
            { if (components[i].componentName == "正文") mainBodyIndex = i; if (components[i].componentName == "结论") conclusionIndex = i; }
            // Merging applies only when the conclusion starts right after the body ends, which the
            // range step produces when no other found part lies between them.
            if (mainBodyIndex != -1 && conclusionIndex != -1 && components[mainBodyIndex].rangeEnd + 1 == components[conclusionIndex].rangeStart)
            {
                // Blank paragraphs at the start of the conclusion are skipped to reach its first
                // text.
                Paragraph paragraph = GlobalVariable._document.Range(components[conclusionIndex].rangeStart, components[conclusionIndex].rangeEnd).Paragraphs.First;
                while (GlobalFunction.GetFullTextTrimAll(paragraph).Length == 0) paragraph = paragraph.Next();
                // A conclusion that opens with a chapter heading is treated as the body's last
                // chapter: the body range absorbs it and the conclusion part is dropped, so it
                // gets no separate bookmark.
                if (Regex.IsMatch(GlobalFunction.GetFullTextTrimAll(paragraph), "^第[0-9一二三四五六七八九十]+章"))
                {
                    components[mainBodyIndex].rangeEnd = components[conclusionIndex].rangeEnd; components.Remove(components[conclusionIndex]);
                }
            }
            // Bookmarks are named after the parts; TableChecker finds the body by the name 正文.
            foreach (Component component in components)
            {
                if (component.rangeStart != -1)
                    GlobalVariable._document.Bookmarks.Add(component.componentName, GlobalVariable._document.Range(component.rangeStart, component.rangeEnd));
            }
        }
        //添加注释文本
        public static void AddComment(Range range, string comment)
        {
            // Only queues the range and text; Word comments are created later in
            // AddCommentToDocument.
            GlobalVariable.comments.Add(new Tuple<Range, string>(range, comment));
        }
        //将注释内容添加到文章中
        public static void AddCommentToDocument()
        {
            int errCount = 0;
            // Word gives a comment the author Application.UserName: the check's comments carry the plug-in's name.
            string userName = GlobalVariable._wordApplication.UserName;
            GlobalVariable._wordApplication.UserName = GlobalVariable.PluginName;
            // The remaining progress is split evenly over the queued comments so writing them
            // brings the bar to about 100 percent.
            float step = (100 - GlobalVariable.completion) / GlobalVariable.comments.Count;
            foreach (Tuple<Range, string> tp in GlobalVariable.comments)
            {
                try
                {
                    //添加文章注释信息
                    SystemOperator.UpdateProgress("检查结果写入", step);
                    GlobalVariable._document.Comments.Add(tp.Item1, tp.Item2);
                    // Comments are classified by their leading 错误 or 提醒; a comment that fails to
                    // add is skipped and not counted.
                    if (Regex.IsMatch(tp.Item2, @"^错误")) errCount++;
                    if (Regex.IsMatch(tp.Item2, @"^提醒")) GlobalVariable.remindCount++;
                }
                catch (Exception) { }
            }
            GlobalVariable.errorCount = GlobalVariable.formulaErrorCount + GlobalVariable.pageErrorCount + GlobalVariable.pictureErrorCount + GlobalVariable.referenceErrorCount
                + GlobalVariable.spacialErrorCount + GlobalVariable.styleErrorCount + GlobalVariable.tableErrorCount;
            // The reported total is the larger of the checkers' own counters and the error
            // comments written here.
            GlobalVariable.errorCount = Math.Max(GlobalVariable.errorCount, errCount);
            // Added before the user name is restored, so the summary also carries the plugin name.
            GlobalVariable._document.Comments.Add(GlobalVariable._range.Paragraphs.First.Range, "错误数:" + GlobalVariable.errorCount + "\n提醒数:" + GlobalVariable.remindCount + "\n说明:提醒部分的内容请斟酌实际情况修改");
            GlobalVariable._wordApplication.UserName = userName;
            SQliteOperator.WriteToDataBase();
        }

        //清除注释
        public static void DeleteComment()
        {
            if (GlobalVariable._document.Comments.Count > 0)
            {
                //删除文章注释信息
                GlobalVariable._document.DeleteAllComments();
            }
        }

        //清除部分注释
        public static void DeleteComment(bool deletePart)
        {
            bool onlyPluginComments = true; ArrayList pluginComments = new ArrayList();
            foreach (Microsoft.Office.Interop.Word.Comment comment in GlobalVariable._document.Comments)
            {
                // Comments whose author contains the plugin name count as the plugin's own. Any
                // other author makes onlyPluginComments false and triggers the prompt.
                if (comment.Contact.Name.Contains(GlobalVariable.PluginName)) pluginComments.Add(comment);
                else onlyPluginComments = false;
            }
            if (GlobalVariable._document.Comments.Count > 0)
            {
                if (onlyPluginComments) GlobalVariable._document.DeleteAllComments();
                else
                {
                    // Yes keeps other authors' comments and deletes only the plugin's, No deletes
                    // all, and Cancel, offered only when deletePart is false, leaves every
                    // comment. Initialize passes true, so there the user chooses Yes or No.
                    DialogResult dialogResult = deletePart ? MessageBox.Show("文章中存在其他用户的注释，是否保留这些注释？\n", "清除注释", MessageBoxButtons.YesNo) : MessageBox.Show("文章中存在其他用户的注释，是否保留这些注释？\n", "清除注释", MessageBoxButtons.YesNoCancel);
                    if (dialogResult == DialogResult.Yes) foreach (Microsoft.Office.Interop.Word.Comment comment in pluginComments) comment.DeleteRecursively();
                    else if (dialogResult == DialogResult.No) GlobalVariable._document.DeleteAllComments();
                }
            }
        }
        /// <summary>
        /// Adds to the running percentage on every call but redraws the status bar only when the
        /// elapsed whole seconds have grown since the previous call.
        /// </summary>
        public static void UpdateProgress(string phase, float increasePercent)
        {
            GlobalVariable.completion += increasePercent;
            int time = (int)(DateTime.Now - GlobalVariable.programStartTime).TotalSeconds;
            if (time - GlobalVariable.programRunTime >= 1)
            {
                int complete = (int)GlobalVariable.completion;
                string bar = "[";
                // Each 5 percent is one filled mark and the dots fill the rest plus one: at 37
                // percent that is 7 marks and 13 dots.
                for (int i = 0; i < complete / 5; i++)
                {
                    bar += "▮";
                }
                for (int i = 0; i <= (100 - complete) / 5; i++)
                {
                    bar += "．";
                }
                bar += "]";
                string status = "正在检查" + bar + GlobalVariable.completion.ToString("f1") + "%  已用时:" + time + "s";
                GlobalVariable._wordApplication.StatusBar = status;
            }
            GlobalVariable.programRunTime = time;
        }
        public static void DebugComponent()
        {
            foreach (Component component in components)
            {
                if (component.rangeStart != -1)
                {
                }
            }
        }
        /// <summary>
        /// Returns the first part with that name, or null; after AddBookMarks a merged conclusion
        /// is no longer listed.
        /// </summary>
        public static Component GetComponentFromComponentName(string componentName)
        {
            foreach (Component component in components)
            {
                if (component.componentName == componentName) return component;
            }
            return null;
        }
    }
    /// <summary>
    /// One document part: configured name, keyword and match pattern, whether it is required,
    /// configured order, and its character range, with rangeStart -1 when absent.
    /// </summary>
    class Component : IComparable
    {
        public string componentName;
        public string keyWord;
        public string keyWordPattern;
        public bool isRequired;
        public int rangeStart;
        public int rangeEnd;
        public int sequence;
        public Component(string componentName, string keyWord, string keyWordPattern, bool isRequired, int sequence, int rangeStart, int rangeEnd)
        {
            this.componentName = componentName;
            this.keyWord = keyWord;
            this.keyWordPattern = keyWordPattern;
            this.isRequired = isRequired;
            this.sequence = sequence;
            this.rangeStart = rangeStart;
            this.rangeEnd = rangeEnd;
        }
        /// <summary>
        /// Orders parts by configured sequence, lower first; used when CheckComponentSequence sorts
        /// its tuples.
        /// </summary>
        public int CompareTo(object obj)
        {
            Component component = (Component)obj;
            return this.sequence - component.sequence;
        }
    }
}
