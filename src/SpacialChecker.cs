/*
 * Counts words in each bookmarked component of the active document and adds a reminder comment
 * when the count is outside the limit stored for it in GlobalVariable.table_component. Progress is
 * reported once per bookmark, splitting classRunTimePercent evenly. The count for the bookmark
 * named 正文 is kept in GlobalVariable.WordCount.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Microsoft.Office.Interop.Word;

namespace 格式帮
{
    static class SpacialChecker
    {
        public static float classRunTimePercent = 10;
        public static int classRunMaxStep = 1;
        public static void Check()
        {
            CheckWordCount();
        }
        public static void CheckWordCount()
        {
            // Each bookmark gets an equal share of progress; with no bookmarks the loop never
            // runs, so nothing divides by zero.
            classRunMaxStep = GlobalVariable._document.Bookmarks.Count;
            foreach (Microsoft.Office.Interop.Word.Bookmark b in GlobalVariable._document.Bookmarks)
            {
                SystemOperator.UpdateProgress("特殊检查", classRunTimePercent / classRunMaxStep);
                if (b.Name == "参考文献") continue;
                try
                {
                    string componentText = b.Range.Text;
                    // No matching row makes [0] throw, and the catch then skips this bookmark, as
                    // it does for parse errors below.
                    DataRow dr = GlobalVariable.table_component.Select("c_ComponentName ='" + b.Name + "'")[0];
                    // Each CJK ideograph or listed full-width mark counts once. Everything outside
                    // printable ASCII, except '/' and '~', becomes a space, and the ASCII tokens
                    // left are added. "研究 of AI。" gives 3 + 2 = 5.
                    string OnlyChinese = Regex.Replace(componentText, "[^\u4e00-\u9fa5·！￥（）：；“”‘’【】、《》，。]", "");
                    componentText = Regex.Replace(componentText, "[^\x21-\x2E\x30-\x7D]", " ");
                    char[] charSeparators = new char[] { ' ' };
                    String[] result = componentText.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                    int currentWordCount = OnlyChinese.Length + result.Length;
                    if (b.Name == "正文") GlobalVariable.WordCount = currentWordCount;
                    if (Convert.IsDBNull(dr["c_WordLimit"])) continue;
                    // "min,max" checks both bounds inclusively, e.g. "300,500" with 520 words adds
                    // a comment on the bookmark's first paragraph. A single number is only a
                    // minimum.
                    string[] wordLimit = dr["c_WordLimit"].ToString().Split(',');
                    if(wordLimit.Length >1)
                    {
                        int wordLimitMin = int.Parse(wordLimit[0]);
                        int wordLimitMax = int.Parse(wordLimit[1]);
                        if (currentWordCount < wordLimitMin || currentWordCount > wordLimitMax) SystemOperator.AddComment(b.Range.Paragraphs.First.Range, "提醒:" + b.Name + "字数应介于" + wordLimitMin + "到" + wordLimitMax + "之间,当前字数" + currentWordCount + "\n");
                    }
                    else
                    {
                        int wordLimitMin = int.Parse(dr["c_WordLimit"].ToString());
                        if (currentWordCount < wordLimitMin) SystemOperator.AddComment(b.Range.Paragraphs.First.Range, "提醒:" + b.Name +"字数不应小于"+ wordLimitMin + ",当前字数" + currentWordCount + "\n");
                    }
                }
                catch (System.Exception ) { }
            }
        }
    }
}
