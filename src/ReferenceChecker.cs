/*
 * Checks the reference list and the in-text citations of the open Word document, and reports each
 * problem as a Word comment on the paragraph. Check resets the shared static state and then calls
 * EachRefCheck. EachRefCheck walks the paragraphs inside the bookmark named 参考文献, skipping the
 * heading. It runs numbering, duplicate, punctuation and per-type format checks on each non-empty
 * entry, and routes the entry by its bracketed type mark to a type checker; those checkers share
 * CreatorCheck and PublicCheck. PriorityCheck must run afterwards, because it reads refNumList,
 * which EachRefCheck fills, to find cited numbers with no entry and first citations that are out
 * of order. Only messages starting with 错误: are added to GlobalVariable.referenceErrorCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;


namespace 格式帮
{
    static partial class ReferenceChecker
    {
        /// <summary>
        /// SeqCheck appends 1, 2, 3 ... here, one value per non-empty entry, whatever number the
        /// entry itself shows. A negative IndexOf in IllegalRefNum therefore means the cited number
        /// is 0 or larger than the entry count.
        /// </summary>
        private static ArrayList refNumList;//获取序号序列
        /// <summary>
        /// Holds the numbers already cited in the body text, so IllegalRefNum can tell a first
        /// citation from a repeat; only first citations must come in ascending order.
        /// </summary>
        private static HashSet<int> hasReferences;
        /// <summary>
        /// Maps an entry's normalized text to the number of the entry where that text first
        /// appeared.
        /// </summary>
        private static Hashtable repeatReferences;//重复参考文献
        
        
        //====初始化
        public static void Init()
        {
            //参考文献对应表
            refNumList = new ArrayList();//用于检查序号是否连续
            // All three collections are static, so they are rebuilt here to keep a run from seeing
            // numbers or texts from the previous document; until this runs they are null.
            hasReferences = new HashSet<int>();
            repeatReferences = new Hashtable();//用于检查参考文献是否重复
        }
        //参考文献检查
        public static void Check()
        {
            Init();
            // Must come before PriorityCheck, which needs the complete numbering list to decide
            // which cited numbers have no entry.
            EachRefCheck();
            PriorityCheck();
        }
        
        
        /// <summary>
        /// For the bookmark, every non-empty paragraph after the heading becomes one entry.
        /// Messages are concatenated in a fixed order: numbering, duplicate, full-width marks,
        /// half-width spacing, then type format. The whole text becomes one comment on that
        /// paragraph.
        /// </summary>
        public static void EachRefCheck()
        {
            foreach (Bookmark mark in GlobalVariable._document.Bookmarks)
            {
                if (mark.Name != "参考文献") continue;
                Paragraphs paragraphs = mark.Range.Paragraphs;
                // Each progress update passes classRunTimePercent divided by this count; for
                // example, a 20-paragraph list gives 10 / 20 = 0.5 per step.
                classRunMaxStep = paragraphs.Count;
                //第1段是标题，其后每个非空段是一条参考文献
                for (int i = 2; i <= paragraphs.Count; i++)
                {
                    SystemOperator.UpdateProgress("参考文献检查", classRunTimePercent / classRunMaxStep);
                    Paragraph p = paragraphs[i];
                    // Blank paragraphs get no number and never enter refNumList, so empty lines
                    // between entries do not break the sequence.
                    if (GlobalFunction.GetFullTextTrimAll(p).Length == 0) continue;
                    string reference = p.Range.Text;
                    // The default is the next sequential number. SeqCheck replaces it with the
                    // typed number when one is found, and the result labels this entry in later
                    // duplicate messages.
                    int refNum = refNumList.Count + 1;
                    // A non-empty list string means Word list numbering is applied to the
                    // paragraph, which SeqCheck treats as automatic numbering.
                    string res = SeqCheck(reference, p.Range, p.Range.ListFormat.ListString.Length, ref refNum);
                    //去掉手写序号、段末句号和段落标记，只留著录内容
                    string content = Regex.Replace(reference, @"^\s*(\" + GlobalVariable.patternReferencePrefix + @"\d+\" + GlobalVariable.patternReferenceSuffix + @")?\s*|\.?\s*$", "");
                    // Runs on the text before full-width conversion, so two entries that differ
                    // only in full-width versus half-width punctuation are not seen as duplicates.
                    res += RepeatRefCheck(content, refNum);
                    res += FullPunctuationCheck(content);
                    res += HalfPunctuationCheck(content);
                    //全角符号已报过错，还原成半角后再按文献类型检查
                    content = Regex.Replace(Full_HalfReplace(content), @"\.$", "");
                    // Only the first mark counts. It is either a single code letter such as [J],
                    // or uppercase letters plus /OL, such as [EB/OL] or [J/OL], for online items.
                    Match typeMark = Regex.Match(content, @"\[([JDMCAGPNRSZ]|[A-Z]+/OL)\]");
                    if (!typeMark.Success)
                        res += "错误:未找到文献类型标识，如[J]、[M]、[D]、[EB/OL]，请检查\n";
                    else
                    {
                        // Drops /OL, so [J/OL] yields J and [EB/OL] yields EB. A multi-letter
                        // result such as EB matches none of the single-letter cases in
                        // ElectronicCheck's switches.
                        string type = typeMark.Groups[1].Value.Replace("/OL", "");
                        string front = content.Substring(0, typeMark.Index).Trim();
                        // Skips the period and spaces right after the mark, so back starts at the
                        // publication details.
                        string back = Regex.Replace(content.Substring(typeMark.Index + typeMark.Length), @"^\.?\s*", "");
                        //'//'(网址中的'://'除外)表示析出文献，前后分别是析出文献和原文献
                        bool isSeparate = Regex.IsMatch(content, "(?<!:)//");
                        if (isSeparate)
                        {
                            // Removing the mark first makes the split yield the analytic part and
                            // the host item. For example, "Wu L. Essay[M]//Ma J. Book. Beijing:
                            // Press, 2001: 3-9" gives "Wu L. Essay" and "Ma J. Book. Beijing:
                            // Press, 2001: 3-9".
                            string[] parts = Regex.Split(content.Remove(typeMark.Index, typeMark.Length), @"\s*(?<!:)//\s*");
                            front = parts[0];
                            back = parts[1];
                        }
                        // Any /OL mark goes through ElectronicCheck, which splits off the dates
                        // and then calls the same per-type checker.
                        if (typeMark.Value.EndsWith("/OL]"))
                            res += ElectronicCheck(front, back, type, isSeparate);
                        else
                        {
                            // The type regex admits only these eleven letters outside the /OL
                            // form, so every non-online entry reaches one case.
                            switch (type)
                            {
                                case "J":
                                    res += JournalCheck(front, back);
                                    break;
                                case "D":
                                    res += DissertationCheck(front, back);
                                    break;
                                case "M":
                                    res += MCAG_Check(front, back, "图书", isSeparate);
                                    break;
                                case "C":
                                    res += MCAG_Check(front, back, "论文集", isSeparate);
                                    break;
                                case "A":
                                    res += MCAG_Check(front, back, "档案", isSeparate);
                                    break;
                                case "G":
                                    res += MCAG_Check(front, back, "汇编", isSeparate);
                                    break;
                                case "P":
                                    res += PatentCheck(front, back);
                                    break;
                                case "N":
                                    res += NewspaperCheck(front, back);
                                    break;
                                case "R":
                                    res += ReportCheck(front, back);
                                    break;
                                case "S":
                                    res += StandardCheck(front, back);
                                    break;
                                case "Z":
                                    res += "其它类型文献[Z]请自行检查\n";
                                    break;
                            }
                        }
                    }
                    // Only messages carrying the 错误: prefix raise the error count; 提醒: reminders
                    // appear in the comment but are not counted.
                    if (res.Length > 0)
                    {
                        GlobalVariable.referenceErrorCount += Regex.Matches(res, "错误:").Count;
                        SystemOperator.AddComment(p.Range, res);
                    }
                }
            }
        }

        /// <summary>
        /// Scans body paragraphs in document order, keeping curMax across paragraphs so citation
        /// order is judged over the whole text. It attaches one comment to each paragraph that has
        /// unknown numbers, bad citation syntax or out-of-order first citations.
        /// </summary>
        public static void PriorityCheck()
        {
            //只检查参考文献之前的正文引用
            int refStart = GlobalVariable._range.End;
            foreach (Bookmark mark in GlobalVariable._document.Bookmarks)
                if (mark.Name == "参考文献") refStart = mark.Range.Start;
            int curMax = 0;
            foreach (Paragraph p in GlobalVariable._document.Range(0, refStart).Paragraphs)
            {
                string paragraphErrorMsg = "";
                string res = "";
                //[1]、[2,3]、[4-6]及【】形式的引用
                foreach (Match m in Regex.Matches(p.Range.Text, @"[\[【]-?\d[\d\s,，-]*[\]】]"))
                {
                    // Skips bracketed lists holding zero or a negative number, such as [0,1] or
                    // [-1,1], so they are not treated as citations.
                    if (IsMathRange(m.Value)) continue;
                    string msg = IllegalRefNum(m.Value, ref curMax, ref paragraphErrorMsg);
                    // IllegalRefNum returns the unknown-number message without a prefix, so it is
                    // marked as an error here; its syntax message already carries one.
                    res += msg.Length > 0 && !msg.StartsWith("错误") ? "错误:" + msg : msg;
                }
                if (paragraphErrorMsg.Length > 0)
                    res = "错误:序号" + paragraphErrorMsg.TrimEnd(',') + "的参考文献首次引用顺序不对，参考文献应按在正文中首次引用的先后顺序编号\n" + res;
                if (res.Length > 0)
                {
                    GlobalVariable.referenceErrorCount += Regex.Matches(res, "错误:").Count;
                    SystemOperator.AddComment(p.Range, res);
                }
            }
        }

        //====参考文献检查
        public static bool IsMathRange(string superSeq)
        {
            // Each comma piece must parse as an integer. The first piece that is zero or negative
            // makes the text a math range, and the first piece that fails to parse makes it a
            // citation. For example, "[0,1]" returns true at "0", while "[2-5]" returns false
            // because int.Parse rejects "2-5".
            string pattern = @"\[|\]|【|】";
            superSeq = Regex.Replace(superSeq, pattern, "");
            string[] refNums = Regex.Split(superSeq, ",|，");
            foreach (string refNum in refNums)
            {
                try
                {
                    int i = int.Parse(refNum);
                    float j = float.Parse(refNum);
                    if (i <= 0 || j <= 0)
                        return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Expands each comma piece into numbers, with a-b meaning every number from a to b. Each
        /// number is flagged as unknown if it is not in refNumList; if larger than curMax it raises
        /// curMax, and otherwise it goes into ParagraphErrorMsg when cited for the first time.
        /// Example: [1], [3], [2] take curMax to 1 and then 3, and 2 is flagged because it is below
        /// 3 and not yet cited; a later [2] is not flagged again.
        /// </summary>
        public static string IllegalRefNum(string superSeq, ref int curMax, ref string ParagraphErrorMsg)
        {
            try
            {
                string res = "";
                string tmp = "";
                //去掉中括号,只保留内容
                string pattern = @"\[|\]|【|】";
                superSeq = Regex.Replace(superSeq, pattern, "");
                string[] refNums = Regex.Split(superSeq, ",|，");
                foreach (string refNum in refNums)
                {
                    //如果出现了-,需要把中间省略的数字补全
                    if (refNum.IndexOf('-') >= 0)
                    {
                        try
                        {
                            string startStr = refNum.Split('-')[0];
                            // Only the first two pieces are used, so "1-3-5" reads as 1-3, and a
                            // range whose start is above its end adds no numbers.
                            string endStr = refNum.Split('-')[1];
                            int startInt = int.Parse(startStr);
                            int endInt = int.Parse(endStr);
                            for(; startInt <= endInt; startInt += 1)
                            {
                                if (refNumList.IndexOf(startInt) < 0)
                                    tmp += startInt.ToString() + ",";
                                if (startInt > curMax)
                                    curMax = startInt;
                                else if(!hasReferences.Contains(startInt))
                                    ParagraphErrorMsg += startInt.ToString() + ",";
                                hasReferences.Add(startInt);
                            }
                        }
                        catch (Exception)
                        {
                            // A range piece that does not parse is passed over, whereas a plain
                            // piece that does not parse ends the whole citation with the syntax
                            // message below.
                            continue;
                        }
                    }
                    else//直接检查是否出现过
                    {
                        try
                        {
                            // int.Parse accepts surrounding whitespace, so "[1, 2]" is read the
                            // same as "[1,2]".
                            int refNumInt = int.Parse(refNum);
                            if (refNumList.IndexOf(refNumInt) < 0)
                                tmp += refNumInt.ToString() + ",";
                            if (refNumInt > curMax)
                                curMax = refNumInt;
                            else if(!hasReferences.Contains(refNumInt))
                                ParagraphErrorMsg += refNumInt.ToString() + ",";
                            hasReferences.Add(refNumInt);
                        }
                        catch (Exception)
                        {
                            // Returning here discards any unknown numbers gathered from earlier
                            // pieces of the same citation.
                            return "错误:此部分引用格式存在问题，请检查是否按照[数字]、[数字,数字,……]或[数字-数字,数字……]的格式引用\n";
                        }
                    }
                }
                if (tmp.Length > 0)
                {
                    // Removes the trailing comma, so unknown numbers 4 and 5 read "4,5".
                    tmp = tmp.Remove(tmp.Length - 1);
                    res = "序号" + tmp + "参考文献缺失，请检查\n";
                }
                return res;
            }
            catch (Exception)
            {
                return "错误:此部分引用格式存在问题，请检查是否按照[数字]、[数字,数字,……]或[数字-数字,数字……]的格式引用\n";
            }
        }
        /// <summary>
        /// For automatic numbering, it checks the list style against GlobalVariable.referenceSeqNo
        /// and checks that the list string is wrapped in the configured prefix and suffix, leaving
        /// refNum unchanged. For typed numbers, it reads the number from the text, passes it back
        /// through refNum and compares it with the expected position. Example: entries typed 1, 2,
        /// 4, 5 flag both 4 and 5, because the expected values there are 3 and 4.
        /// </summary>
        public static string SeqCheck(string reference, Microsoft.Office.Interop.Word.Range range, int autoNum, ref int refNum)
        {
            string res = "";
            string curSeq = "";
            if (autoNum > 0)//自动序号
            {
                // Only level 1 of the list template is compared, using the enum value's name as
                // text.
                if (range.ListFormat.ListTemplate.ListLevels[1].NumberStyle.ToString() != GlobalVariable.referenceSeqNo)
                    res += "错误:自动序号样式有误，请改为" + GlobalFunction.NumberStyleToPlainText(GlobalVariable.referenceSeqNo) + "\n";
                curSeq = RegexMatch(range.ListFormat.ListString, @"\" + GlobalVariable.patternReferencePrefix + ".*" + @"\" + GlobalVariable.patternReferenceSuffix);
                if (curSeq.Length == 0)
                    res += "错误:序号有误，请检查序号是否存在或格式出错,应写为" + GlobalVariable.patternReferencePrefix + "数字" + GlobalVariable.patternReferenceSuffix + "\n";
            }
            else
            {
                curSeq = RegexMatch(reference, GlobalVariable.patternReference);
                if (curSeq.Length > 0)
                {
                    // int.Parse needs the match of GlobalVariable.patternReference to be digits
                    // only; any other text makes it throw here.
                    int currentNum = int.Parse(curSeq);
                    refNum = currentNum;
                    if (currentNum != refNumList.Count + 1)
                        res += "错误:序号顺序不对，请检查，若判断有误，请检查前面的段末标记也就是回车符是否使用正确\n";
                }
                else
                    res += "错误:序号有误，请检查序号是否存在或格式出错,应写为" + GlobalVariable.patternReferencePrefix + "数字" + GlobalVariable.patternReferenceSuffix + "\n";
            }
            // Always appends the expected position, not the typed number. This keeps refNumList at
            // 1..n, so one wrong number does not shift the expectation for later entries, and an
            // entry still counts when its number is absent.
            refNumList.Add(refNumList.Count + 1);//更新序号列表
            return res;
        }
        /// <summary>
        /// Expects front as author. title, and back as comma-separated journal, year and
        /// volume(issue): pages; two back pieces are read as journal plus year(issue): pages.
        /// Example: "Acta, 2001, 5(2): 58-61" splits into "Acta", "2001" and "5(2): 58-61", and the
        /// page test finds 58-61 at the end.
        /// </summary>
        public static string JournalCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:作者和题目之间是否未加'.'号?\n";
            else if (frontSplitRes.Length == 2)
            {
                string author = frontSplitRes[0];
                string title = frontSplitRes[1];
                res += CreatorCheck(author, "作者");
                if (title.Length == 0)
                    res += "错误:未检测到文献题目，是否遗漏?\n";
            }
            else
                res += "错误:[J]前的'.'号太多，1.作者姓和名之间不应有'.'号,2.题名不应出现'.'号\n";
            //处理出版信息
            string[] backSplitRes = Regex.Split(back, @",\s*");
            // Anchored only at the end, so it inspects the trailing page part: a number, a range,
            // or a range followed by +n parts.
            string pattern = @"(\d+$)|(\d+-\d+$)|(\d+-\d+(\+\d+)+$)";//匹配页码
            if (backSplitRes.Length <= 1)
                res += "提醒:[J]后的著录项过少或没有用','号分隔";
            else if (backSplitRes.Length == 2)
            {
                string periodical = backSplitRes[0];
                string yearVolume = backSplitRes[1];
                if (periodical.Length == 0)
                    res += "错误:缺少刊名,是否遗漏？\n";
                if (yearVolume.Length == 0)
                    res += "错误:缺少出版年份（期号），是否遗漏？\n";
                else if (RegexMatch(yearVolume, ":").Length == 0)
                    res += "提醒:缺少':'号+起止页码，请检查是否需要";
                else if (RegexMatch(yearVolume, pattern).Length == 0)
                    res += "错误:页码格式错误，正确写法为：58-61、121、325-327+98";
            }
            else if (backSplitRes.Length == 3)
            {
                string periodical = backSplitRes[0];
                string year = backSplitRes[1];
                string yearVolume = backSplitRes[2];
                if (periodical.Length == 0)
                    res += "错误:缺少刊名,是否遗漏？\n";
                if (year.Length == 0)
                    res += "错误:缺少出版年份,是否遗漏？\n";
                if (yearVolume.Length == 0)
                    res += "提醒:缺少卷号(期号),是否遗漏？\n";
                else if (RegexMatch(yearVolume, ":").Length == 0)
                    res += "提醒:缺少':'号+起止页码，请检查是否需要";
                else
                {
                    if (RegexMatch(yearVolume, pattern).Length == 0)
                        res += "错误:页码格式错误，正确写法为：58-61、121、325-327+98";
                }
            }
            else
                res += "提醒:[J]后的','号过多,请检查是否需要保留?";
            return res;
        }
        /// <summary>
        /// Expects back as place: institution, year, with exactly one colon and one comma after it.
        /// With a wrong colon count it returns at once, so institution and year go unchecked.
        /// Example: "Beijing: Tsinghua University, 2001" passes, while a two-digit year fails the
        /// four-digit test.
        /// </summary>
        public static string DissertationCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:作者和题目之间是否未加'.'号?\n";
            else if (frontSplitRes.Length == 2)
            {
                string author = frontSplitRes[0];
                string title = frontSplitRes[1];
                res += CreatorCheck(author, "作者");
                if (title.Length == 0)
                {
                    res += "错误:未检测到论文题目，是否遗漏?\n";
                }
            }
            else
                res += "错误:[D]前的'.'号太多，1.作者姓和名之间不应有'.'号,2.题名中不应出现'.'号\n";
            //处理出版信息
            string[] backSplitRes = Regex.Split(back, @":\s*");//Paris:University of Paris,2001
            if (backSplitRes.Length != 2)
            {
                if (backSplitRes.Length == 1)
                    res += "错误:[D]后是否未写成 保存地:保存单位 的形式？如：北京：北京理工大学\n";
                else if (backSplitRes.Length > 2)
                    res += "提醒:':'号过多，应只有一个\n";
                return res;
            }
            string[] publicInfo = Regex.Split(backSplitRes[1], @",\s*");
            if (publicInfo.Length <= 1)
                res += "提醒:保存单位, 年份没有用','号分割？\n";
            else if (publicInfo.Length == 2)
            {
                string publisher = publicInfo[0];
                string year = publicInfo[1];
                string patternYear = @"^\d{4}$";
                if (publisher.Length == 0)
                    res += "错误:保存单位是否遗漏？\n";
                if (RegexMatch(year, patternYear).Length == 0)
                    res += "错误:应有发表年份且年份为4位数字\n";
            }
            else if (publicInfo.Length > 2)
                res += "“提醒:保存单位”之后的','号过多,请检查是否需要保留\n";
            return res;
        }
        /// <summary>
        /// Handles types M, C, A and G. Here type is the Chinese label used in messages and pattern
        /// is the matching code letter. Without //, it checks author. title and then the
        /// publication details through PublicCheck. With //, it checks the analytic part in front,
        /// and checks back as either title. details or creator. title. details of the host item. A
        /// template of the expected form is appended only when some message was produced, so a
        /// conforming entry returns an empty string.
        /// </summary>
        public static string MCAG_Check(string front, string back, string type, bool isSeparate)
        {
            string res = "";
            string pattern = "";
            //确定pattern的类型
            switch (type)
            {
                case "图书":
                    pattern = "M";
                    break;
                case "论文集":
                    pattern = "C";
                    break;
                case "档案":
                    pattern = "A";
                    break;
                case "汇编":
                    pattern = "G";
                    break;
            }
            //处理Author以及Title
            if (!isSeparate)
            {
                string[] frontSplitRes = Regex.Split(front, @"\.\s*");
                if (frontSplitRes.Length <= 1)
                    res += "错误:主要责任者和" + type + "名之间是否未加'.'号?\n";
                else if (frontSplitRes.Length == 2)
                {
                    string author = frontSplitRes[0];
                    string title = frontSplitRes[1];
                    res += CreatorCheck(author, "作者");
                    if (title.Length == 0)
                        res += "错误:未检测到" + type + "名，是否遗漏?\n";
                }
                else
                    res += "错误:[" + pattern + "]前的'.'号太多，1.主要责任者姓和名之间不应有'.'号,2." + type + "名中不应出现'.'号\n";
                //处理出版信息
                res += PublicCheck("MACG", back, "出版地", "出版者");
                if (res.Length > 0)
                {
                    if (type == "论文集")
                    {
                        res += "请对照\"" + "主要责任者. " + "题目名称" + "[" + pattern + "]. " + "出版地: " + "出版者, " + "出版年. " +
                            "\"修改";
                    }
                    else
                    {
                        res += "请对照\"" + "主要责任者. " + type + "名" + "[" + pattern + "]. " + "出版地: " + "出版者, " + "出版年: " +
                                "起止-页码. " + "\"修改";
                    }
                }
            }
            //处理析出要素
            else
            {
                string[] frontSplitRes = Regex.Split(front, @"\.\s*");
                if (frontSplitRes.Length <= 1)
                    res += "提醒:析出文献主要责任者和析出文献名之间是否未加'.'号?\n";
                else if (frontSplitRes.Length == 2)
                {
                    string author = frontSplitRes[0];
                    string title = frontSplitRes[1];
                    res += CreatorCheck(author, "析出文献主要责任者");
                    if (title.Length == 0)
                        res += "提醒:未检测到析出文献题名，是否遗漏?\n";
                }
                else
                    res += "提醒:[" + pattern + "]前的'.'号太多，1.析出文献主要责任者姓和名之间不应有'.'号,2." + type + "名中不应出现'.'号\n";
                //处理原始文献相关信息
                string[] backSplitRes = Regex.Split(back, @"\.\s*");
                // Splits on periods: two pieces are read as host title and details, and three as
                // host creator, title and details.
                if (backSplitRes.Length <= 1)
                    res += "提醒:'//'符号后的著录信息之间是否未加'.'号\n";
                else if (backSplitRes.Length == 2)//'//'符号后：题目. 出版地: 出版者. 出版年. 页码
                {
                    string title = backSplitRes[0];
                    string pubilcInfo = backSplitRes[1];
                    if (title.Length == 0)
                        res += "提醒:未检测到原文献题名，是否遗漏?\n";
                    res += PublicCheck("MACG", pubilcInfo, "出版地", "出版者");
                }
                else if (backSplitRes.Length == 3)//'//'符号后：主要责任者（可略).题目. 出版地: 出版者. 出版年. 页码.
                {
                    // Example: "Ma J. Book. Beijing: Press, 2001: 3-9" gives creator "Ma J", title
                    // "Book" and details "Beijing: Press, 2001: 3-9".
                    string creator = backSplitRes[0];
                    string title = backSplitRes[1];
                    string pubilcInfo = backSplitRes[2];
                    res += CreatorCheck(creator, "主要责任者");
                    if (title.Length == 0)
                        res += "提醒:未检测到原文献题名，是否遗漏?\n";
                    res += PublicCheck("MACG", pubilcInfo, "出版地", "出版者");
                }
                else
                    res += "提醒:'//'符号后'.'号过多,请检查是否需要保留\n";
                if (res.Length > 0)
                {
                    res += "提醒:请对照\"";
                    res += "析出文献主要责任者. ";
                    res += "析出文献题名" + "[" + pattern + "]//";
                    res += "" + type + "主要责任者" + "(可略). ";
                    res += "" + type + "名. ";
                    res += "出版地: " + "出版社, " + "出版年: " + "起止-页码. " + "\"进行修改";
                }
            }
            return res;
        }
        /// <summary>
        /// Expects front as owner. title: number, and back as exactly a YYYY-MM-DD date. Example:
        /// "Liu H. Pump: 1234567" splits into the owner and "Pump: 1234567", which has one colon
        /// and passes; any pieces after the second are ignored.
        /// </summary>
        public static string PatentCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:专利所有者和专利名之间是否未加'.'号?\n";
            else
            {
                string author = frontSplitRes[0];
                string title = frontSplitRes[1];
                res += CreatorCheck(author, "专利所有者");
                if (title.Length == 0)
                    res += "错误:未检测到专利名，是否遗漏?\n";
                else
                {
                    string pattern1 = @":\s*";//专利题名与专利号的匹配
                    if (Regex.Matches(title, pattern1).Count != 1)
                        res += "错误:缺少专利号或':'号过多\n";
                }
            }
            // Anchored at both ends, so any text besides the date fails.
            if (RegexMatch(back, @"^\d{4}-\d{2}-\d{2}$").Length == 0)
                res += "错误:发布日期的格式应为YYYY-MM-DD\n";
            if (res.Length > 0)
                res += "专利文献格式有误，建议对照:\"专利所有者. 专利题名: 专利号[P]. 公开或发布日期. \"进行修改";
            return res;
        }
        /// <summary>
        /// Only checks that front contains a period, then hands back to PublicCheck with type "S",
        /// which skips the four-digit year test; the split pieces are otherwise unused.
        /// </summary>
        public static string StandardCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:主要责任者和标准名称之间是否未加'.'号?\n";
            res += PublicCheck("S", back, "出版地", "出版年");
            return res;
        }
        /// <summary>
        /// Expects back as paper name, date(edition) with exactly one comma. Example: "Daily News,
        /// YYYY-MM-DD(3)" in digits passes, while a date with no bracketed edition at the end
        /// fails.
        /// </summary>
        public static string NewspaperCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:主要责任者和文献题名之间是否未加'.'号?\n";
            else if (frontSplitRes.Length == 2)
            {
                string author = frontSplitRes[0];
                string title = frontSplitRes[1];
                res += CreatorCheck(author, "主要责任者");
                if (title.Length == 0)
                    res += "错误:未检测到题目，是否遗漏?\n";
            }
            else
                res += "错误:[N]前的'.'号太多，可能的原因是1.主要责任者姓和名之间不应有'.'号,2.文献题名中不应出现'.'号\n";
            //处理出版信息
            string[] backSplitRes = Regex.Split(back, @",\s*");
            if (backSplitRes.Length != 2)
                res += "提醒:报纸名,出版年(版次)之间是否未加','号或','号过多,请检查\n";
            else
            {
                string paperName = backSplitRes[0];
                string year = backSplitRes[1];
                if (paperName.Length == 0)
                    res += "错误:报纸名不能为空\n";
                if (year.Length == 0)
                    res += "错误:出版年(版次)不能为空\n";
                else
                {
                    string pattern = @"\d{4}-\d{2}-\d{2}\([a-zA-Z0-9]+\)$";//检验日期
                    if (RegexMatch(year, pattern).Length == 0)
                    {
                        res += "错误:出版年月日(版次) 格式不对，应为YYYY-MM-DD\n";
                    }
                }
            }
            if (res.Length > 0)
                res += "提醒:报纸文献格式有误，建议对照：\"主要责任者. 文献题名[N]. 报纸名,出版年月日(版次).\"进行修改";
            return res;
        }
        /// <summary>
        /// Uses the same author. title test as the journal check, then PublicCheck with the
        /// report's own labels for place and sponsor.
        /// </summary>
        public static string ReportCheck(string front, string back)
        {
            string res = "";
            //处理Author以及Title
            string[] frontSplitRes = Regex.Split(front, @"\.\s*");
            if (frontSplitRes.Length <= 1)
                res += "提醒:作者和题目之间是否未加'.'号?\n";
            else if (frontSplitRes.Length == 2)
            {
                string author = frontSplitRes[0];
                string title = frontSplitRes[1];
                res += CreatorCheck(author, "作者");
                if (title.Length == 0)
                    res += "错误:未检测到题目，是否遗漏?\n";
            }
            else
                res += "错误:[R]前的'.'号太多，1.作者姓和名之间不应有'.'号,2.题名不应出现'.'号\n";
            res += PublicCheck("R", back, "报告地", "报告会主办单位");
            return res;
        }
        /// <summary>
        /// Requires a citation date [YYYY-MM-DD], optionally preceded by update dates in round
        /// brackets, and runs the normal per-type checker on the text before them. Regex.Split adds
        /// a group's captured text to its result, so backRes[1] holds the update date when one is
        /// present. Otherwise backRes[1] holds the text after the citation date, and the
        /// update-date test below relies on this.
        /// </summary>
        public static string ElectronicCheck(string front, string back, string type, bool isSeperate)
        {
            string res = "";
            //检查错误
            string patternQuery = @"(\(\d{4}-\d{2}-\d{2}\))*\s*\[\d{4}-\d{2}-\d{2}\]";//\s\[\d{4}-\d{2}-\d{2}\]匹配查询日期
            if (RegexMatch(back, patternQuery).Length == 0)
                res += "错误:引用日期不存在或格式不对，是否存在多余空白字符？格式为[YYYY-MM-DD].";
            else
            {
                // Example shape: "Acta, 2001, 5(2): 1-9(date)[date]" splits into the details,
                // "(date)" and the empty text after the final match.
                string[] backRes = System.Text.RegularExpressions.Regex.Split(back, patternQuery);
                // A code containing any of these letters takes this branch, which has no
                // update-date reminder; codes such as A, R, S or EB take the second branch.
                if (RegexMatch(type, @"[JDCMGPNZ]").Length > 0)
                {
                    switch (type)
                    {
                        case "J":
                            res += JournalCheck(front, backRes[0]);
                            break;
                        case "D":
                            res += DissertationCheck(front, backRes[0]);
                            break;
                        case "C":
                            res += MCAG_Check(front, backRes[0], "论文集", isSeperate);
                            break;
                        case "M":
                            res += MCAG_Check(front, backRes[0], "图书", isSeperate);
                            break;
                        case "G":
                            res += MCAG_Check(front, backRes[0], "汇编", isSeperate);
                            break;
                        case "P":
                            res += PatentCheck(front, backRes[0]);
                            break;
                        case "N":
                            res += NewspaperCheck(front, backRes[0]);
                            break;
                        case "Z":
                            res += "其它类型文献[Z]请自行检查";
                            break;
                    }
                }
                else
                {
                    switch (type)
                    {
                        case "A":
                            res += MCAG_Check(front, backRes[0], "档案", isSeperate);
                            break;
                        case "R":
                            res += ReportCheck(front, backRes[0]);
                            break;
                        case "S":
                            res += StandardCheck(front, backRes[0]);
                            break;
                    }
                    string patternModifiedTime = @"\(\d{4}-\d{2}-\d{2}\)";//\(\d{4}-\d{2}-\d{2}\)更新或修改日期
                    // With no update date and the citation date at the very end, backRes[1] is the
                    // empty text after the last match, so the reminder is added.
                    if (RegexMatch(backRes[1], patternModifiedTime).Length == 0)
                        res += "提醒:更新或修改日期不存在或格式不对，请检查是否需要？格式为(YYYY-MM-DD)\n";
                }
            }
            return res;
        }


        //====检查方法
        public static string CreatorCheck(string creator, string type)
        {
            // The unanchored test passes when the text holds at least one run of Chinese
            // characters, letters, underscores or spaces, so only an empty or purely numeric or
            // punctuation name fails. Names are then counted by splitting on half-width commas: at
            // most 3 pieces, or 4 when the list ends in 等 or et al. Example: "Li A, Wu B, Ma C, 等"
            // gives 4 pieces and passes, while "Li A, Wu B, Ma C, Xu D" gives 4 with no omission
            // and is flagged.
            string res = "";
            //匹配错误
            string patternError = @"([\u4e00-\u9fa5_a-zA-Z\s]+,\s*)*([\u4e00-\u9fa5_a-zA-Z\s]+)";
            if (RegexMatch(creator, patternError).Length == 0)
            {
                res += "错误:" + type + "格式出现问题，请检查是否1.遗漏" + type + "信息\n2.作者姓和名之间不应有'.'号\n";
                return res;
            }
            bool hasSlightening = false;
            //省略匹配
            if (RegexMatch(creator, @"(等|et\s*al)$").Length > 0)
            {
                hasSlightening = true;
                // Requires a comma before the omission and, for et al, exactly one space inside
                // it, while the end test above accepts et and al with any spacing.
                string patternSlightening = @",\s*(等|et al)";
                if (RegexMatch(creator, patternSlightening).Length == 0)
                    res += type + "错误:省略格式不对,请检查1.'等','et al'前是否漏了','号\n2.\"et al\"中间是否遗漏空格\n";
            }
            //判断人数
            if (hasSlightening)
            {
                if (Regex.Split(creator, ",").Length > 4)
                    res += type + "错误:人数大于3时，只需保留3个，后面用\",等\"(中文),\",et al\"(外文)省略";
            }
            else
            {
                if (Regex.Split(creator, ",").Length > 3)
                    res += type + "错误:人数大于3时，只需保留3个，后面用\",等\"(中文),\",et al\"(外文)省略";
            }
            return res;
        }//专门用来处理Creator格式的
        /// <summary>
        /// First requires a colon followed later by a comma, as in place: publisher, year, with an
        /// optional further colon part; otherwise it returns only the guidance text. It then splits
        /// on commas and colons, checking piece 2 as a four-digit year (skipped for type "S") and
        /// piece 3 as pages. Example: "Beijing: Science Press, 2001: 12-15" gives "Beijing",
        /// "Science Press", "2001" and "12-15", and passes.
        /// </summary>
        public static string PublicCheck(string type, string publicInfo, string publicPlaceName, string publisherName)
        {
            //出版信息应该类似于 出版地: 出版者, 年份: 页码.
            /* 为了满足要求，有以下规则
             * 出版地: 出版者, 年份: 页码.
             * 出版地: 出版者, 年份: 页码. 有:
             * 出版地: 出版者, 年份. 无:
             * 出版地: 出版者, 年份
             * 出版地: 出版者,
             * 出版者, 年份: 页码.
             * 出版地不详:S.l., 出版者不详.S.n. 外文
             * 出版地不详:出版地不详, 出版者不详.出版者不详. 中文
             */
            string res = "";
            string patternError = @"^.+:.+,.+(:.+)?$";
            if (RegexMatch(publicInfo, patternError).Length == 0)
            {
                res += "提醒:出版信息格式不符合要求，请对照\"" + publicPlaceName + ": " + publisherName + ", 出版年: 起止-页码\"进行修改\n";
                res += "1.若" + publicPlaceName + "不详，中文用[出版地不详]代替,外文用[S.l.]代替\n";
                res += "2.若" + publisherName + "不详，中文用[出版者不详]代替,外文用[s.n.]代替\n";
                res += "3.起止页码若没有可以与:号一起省略\n";
                return res;
            }
            string[] publicInfos = Regex.Split(publicInfo, @"[,:]\s*");
            if (publicInfos.Length > 2)
            {
                string publicationTime = publicInfos[2];
                string patternTime = @"^\d{4}$";//检验年份是否为4位数字
                if (RegexMatch(publicationTime, patternTime).Length == 0 && type != "S")
                    res += "错误:年份是否位置不对或格式有误？\n";
            }
            if (publicInfos.Length > 3)
            {
                string pageNum = publicInfos[3];
                // Anchored at both ends: only digits, hyphen-joined numbers and +n suffixes pass,
                // so a space or period after the pages fails.
                string patternPageNum1 = @"^(\d+\-)*\d+(\+\d+)*$";//   58-61、121、325-327+98
                if (RegexMatch(pageNum, patternPageNum1).Length == 0)
                    res += "错误:页码格式错误，正确写法为：58-61、121、325-327+98\n";
            }
            if (res.Length > 0)
            {
                res += "提醒:出版信息格式不符合要求，请对照\"" + publicPlaceName + ": " + publisherName + ", 年份: 起止-页码\"进行修改\n";
                res += "1.若" + publicPlaceName + "不详，中文用[出版地不详]代替,外文用[S.l.]代替\n";
                res += "2.若" + publisherName + "不详，中文用[出版者不详]代替,外文用[s.n.]代替\n";
                res += "3.起止页码若没有可以与. 号一起省略\n";
            }
            return res;
        }
        /// <summary>
        /// Uses an exact string match on the normalized text. A duplicate is not stored again, so a
        /// third copy is still reported against the first entry's number.
        /// </summary>
        public static string RepeatRefCheck(string reference, int seqNum)
        {
            string res = "";
            if (repeatReferences.ContainsKey(reference))
                res = "错误:该参考文献与" + repeatReferences[reference] + "重复，请检查\n";
            else
                repeatReferences.Add(reference, seqNum);
            return res;
        }//检验重复引用
        /// <summary>
        /// Lists each distinct full-width mark once. The Hashtable only removes repeats, and its
        /// enumeration order, not the order in the text, decides the order in the message.
        /// </summary>
        public static string FullPunctuationCheck(string reference)
        {
            string res = "";
            //匹配全角符号
            string patternFullPunctuation = @"[·！【】（）；：。．，、]";
            MatchCollection mc = Regex.Matches(reference, patternFullPunctuation);
            if(mc.Count>0)
            {
                Hashtable filter = new Hashtable();
                string errorPuncuation = "";
                foreach (Match match in mc)
                {
                    if(!filter.Contains(match.Value))
                        filter.Add(match.Value, true);
                }
                foreach(string errorPun in filter.Keys)
                {
                    errorPuncuation += "'" + errorPun + "' ";
                }
                res += "错误:存在全角符号 " + errorPuncuation + "请改为 半角符号+空格 的形式\n";
            }
            return res;
        }
        /// <summary>
        /// Cuts the text at the first URL or DOI marker so link text is left out. For each of ; : ,
        /// . found, it compares the total count with the count that has a non-space before it and
        /// exactly one whitespace then a non-space after it; any difference flags that mark.
        /// Example: "Beijing:Science Press" has one ':' but no well-spaced ':', so ':' is flagged.
        /// </summary>
        public static string HalfPunctuationCheck(string reference)
        {
            //用于截取Url或DOI，防止在网址处进行匹配
            string urlHeadPattern = @"(?<=\.\s*)(https*:)|(www.)|(DOI:)|(doi:)|(ftp:)";//开头没有://的网址处可能还存在误判
            string onlyRefereceText;
            if(RegexMatch(reference,urlHeadPattern).Length>0)
            {
                onlyRefereceText = Regex.Split(reference,urlHeadPattern)[0];
                // The period before the link is removed so it is not counted as a period without a
                // following space.
                onlyRefereceText = Regex.Replace(onlyRefereceText, @"(\.|．|。)(\s*)$", "");
            }//删除.號
            else
                onlyRefereceText = reference;
            string res = "";
            //匹配半角符号
            string patternHalfPunctuation = @"[;:,.]";
            MatchCollection mc = Regex.Matches(onlyRefereceText, patternHalfPunctuation);
            if (mc.Count > 0)
            {
                Hashtable hashTable = new Hashtable();
                string tmp = "";
                foreach(Match match in mc)
                {
                    if (!hashTable.Contains(match.Value))
                        hashTable.Add(match.Value, 1);
                    else
                        hashTable[match.Value] = (int)hashTable[match.Value]+1;
                }
                foreach (string key in hashTable.Keys)
                {
                    string lookAround = @"(?<=\S)";
                    if (key == ".")
                        lookAround += @"\";
                    // For '.', the pattern becomes (?<=\S)\.\s(?=\S); the other three marks need
                    // no escape.
                    lookAround += key + @"\s(?=\S)";
                    mc = Regex.Matches(onlyRefereceText, lookAround);
                    if (mc.Count != (int)hashTable[key])
                    {
                        tmp += "'" + key + "' ";
                    }
                }
                if (tmp.Length > 0)
                    res += "错误:半角符号 " + tmp + "后面应有且仅有一个空格,且前面不应有空格\n";
            }
            return res;
        }//半角符号+空格检验


        //====其他实用方法
        public static string RegexMatch(string matchString, string pattern)
        {
            // A successful zero-length match also returns "", which callers treat the same as no
            // match.
            Match matchRes = Regex.Match(matchString, pattern);
            if (matchRes.Success)
            {
                return matchRes.Value;
            }
            return "";
        }
        public static string Full_HalfReplace(string reference)
        {
            // The two arrays are paired by index and must stay the same length.
            char[] SourceChar = new char[] { '·','！','【','】','（','）','“','”','‘','’','；','：','。','．','，','、' };
            char[] TargetChar = new char[] { '`','!','[',']','(',')','"','"','\'','\'',';',':','.','.',',','\\' };
            // Each pass replaces every occurrence of one source character. No target is also a
            // source, so the pass order does not change the result, and the length stays the same.
            for(int i=0;i<SourceChar.Length;i++)
            {
                reference = reference.Replace(SourceChar[i], TargetChar[i]);
            }
            return reference;
        }

        /// <summary>
        /// EachRefCheck passes this divided by classRunMaxStep as each entry's progress value.
        /// </summary>
        public static float classRunTimePercent = 10f;
        /// <summary>
        /// EachRefCheck overwrites this with the bookmark's paragraph count before its loop; 1 is
        /// only the starting value.
        /// </summary>
        public static int classRunMaxStep = 1;

    }
}
