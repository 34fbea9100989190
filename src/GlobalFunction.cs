/*
 * Static helpers shared by the checkers: heading and formula detection for Word paragraphs,
 * Chinese labels for Word enum names and point sizes, Chinese-numeral parsing, and start-up
 * gating. UseInit loads version, style and logon rows through SQliteOperator into GlobalVariable.
 * When online, it calls CheckLatestVersion against a MySQL server whose connection string comes
 * from this assembly's config file. It then decides from that result and the stored licence date
 * whether to set IsAvailable. IsChapterTitle and IsSubTitle share StrictTitleCheck to reject text
 * that matches a heading pattern but carries too many other symbols.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Data;
using System.Configuration;

namespace 格式帮
{
    static class GlobalFunction
    {
        #region Word相关


        /// <summary>
        /// 获取段落完整文本,包括自动编号
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string GetFullText(Paragraph p)
        {
            // A null paragraph yields an empty string; otherwise Word's list numbering text is put
            // in front, so an auto-numbered heading matches like a typed one.
            if (p == null) return "";
            string pText = p.Range.Text;
            pText = p.Range.ListFormat.ListString + pText;
            return pText;
        }
        /// <summary>
        /// 获取段落完整文本,包括自动编号,且去除段落首尾的空格
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string GetFullTextTrim(this Paragraph p)
        {
            if (p == null) return "";
            string pText = p.Range.Text;
            pText = p.Range.ListFormat.ListString + pText;
            // Trim also drops the paragraph mark that Range.Text ends with.
            pText = pText.Trim();
            return pText;
        }

        /// <summary>
        /// 获取段落完整文本,包括自动编号,且去除空白
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string GetFullTextTrimAll(this Paragraph p)
        {
            if (p == null) return "";
            string pText = p.Range.Text;
            // Whitespace inside the text goes too, not just at the ends, e.g. "1.1 研究 背景\r"
            // becomes "1.1研究背景".
            pText = p.Range.ListFormat.ListString + pText;
            //移除所有空格
            pText = Regex.Replace(pText, @"\s+", "");
            return pText;
        }

        /// <summary>
        /// 是否为章标题
        /// </summary>
        /// <param name="p"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static int IsChapterTitle(Paragraph p, string title)
        {
            // Returns -1 unless title matches patternTitle0 and the paragraph either has a
            // non-body outline level or passes StrictTitleCheck with no connector. The result is
            // the first run of digits or Chinese numerals, e.g. "第三章 绪论" gives "三", so 3, and
            // "第十二章" gives 12.
            if (Regex.IsMatch(title, GlobalVariable.patternTitle0))
                if (p.OutlineLevel != WdOutlineLevel.wdOutlineLevelBodyText || StrictTitleCheck(title, ""))
                    return StringToDigit(Regex.Match(title, "[0-9一二三四五六七八九十]+").Value);
            return -1;
        }
        /// <summary>
        /// 是否符合序号规范，否则可能是误判
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static bool StrictTitleCheck(string title,string connector)
        {
            //提取标题中的非法字符
            if (connector == ".")
                connector = @"\.";
            // Any character that is not a CJK ideograph, underscore, ASCII letter or digit, or the
            // connector is counted as foreign. The title fails if it ends in foreign characters or
            // has more than two separate runs of them. With connector ".", "1.2 方法" has one run
            // (the space) and passes, while "1.2 方法：" ends in "：" and fails.
            string patternNoLetter = "[^\u4e00-\u9fa5_a-zA-Z0-9" + connector + "]+";
            string patternNoLetterEndWith = patternNoLetter + "$";
            if (Regex.Match(title, patternNoLetterEndWith).Success)
                return false;
            return Regex.Matches(title, patternNoLetter).Count > 2 ? false : true;
        }
        /// <summary>
        /// 判断该段落是否为标题。
        /// </summary>
        /// <param name="p"></param>
        /// <param name="text"></param>
        /// <returns>2级3级4级标题返回其级别，其余返回-1</returns>
        public static int IsSubTitle(Paragraph p, string title)
        {
            // Only the first matching pattern, tried from level 2 down to 4, is considered; if its
            // check fails, -1 is returned without trying lower levels. A non-body outline level
            // skips the strict check, and each level passes its own connector.
            if (Regex.IsMatch(title, GlobalVariable.patternTitle1))
            {
                if (p.OutlineLevel != WdOutlineLevel.wdOutlineLevelBodyText || StrictTitleCheck(title, GlobalVariable.patternTitle1Connector))
                    return 2;
            }
            else if (Regex.IsMatch(title, GlobalVariable.patternTitle2))
            {
                if (p.OutlineLevel != WdOutlineLevel.wdOutlineLevelBodyText || StrictTitleCheck(title, GlobalVariable.patternTitle2Connector))
                    return 3;
            }
            else if (Regex.IsMatch(title, GlobalVariable.patternTitle3))
            {
                if (p.OutlineLevel != WdOutlineLevel.wdOutlineLevelBodyText || StrictTitleCheck(title, GlobalVariable.patternTitle3Connector))
                    return 4;
            }
            return -1;
        }
        /// <summary>
        /// 判断段落是否为表格或图片
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static bool IsTableOrPic(Paragraph p)
        {
            // Returns at the first non-empty collection of tables, inline shapes, then floating
            // shapes, so later COM collections are not queried. Any inline shape counts, not only
            // pictures.
            bool result = false;
            //表格
            result = p.Range.Tables.Count > 0 ? true : false;
            if (result) return true;
            result = p.Range.InlineShapes.Count > 0 ? true : false;
            if (result) return true;
            //shapes
            result = p.Range.ShapeRange.Count > 0 ? true : false;
            return result;
        }
        /// <summary>
        /// 判断公式
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static bool IsMathFormula(Paragraph p)
        {
            bool result = false;
            string patternword = @"[\u4e00-\u9fa5]+";
            // An OMath equation inside text that also has CJK ideographs is not treated as a
            // formula paragraph.
            if (p.Range.OMaths.Count > 0 && Regex.Match(p.Range.Text, patternword).Success == false)
                result = true;
            return result;
        }

        public static bool IsEmbedOleMathFormula(InlineShape inlineShape)
        {
            bool result = false;
            foreach (string s in GlobalVariable.inlineShapeOLEFormulaType)
            {
                // Matching is by substring of the OLE class type, and the first hit returns; a
                // null OLEFormat gives false.
                if (inlineShape.OLEFormat != null && (inlineShape.OLEFormat.ClassType.Contains(s))) { result = true; return result; }
            }
            return result;
        }
        /// <summary>
        /// 字号转为易读形式
        /// </summary>
        /// <param name="sizePoints"></param>
        /// <returns></returns>
        public static string PointsToPlainText(double sizePoints)
        {
            // Matching is exact on the double, so only the listed sizes get Chinese size names;
            // any other value, e.g. 11, comes back as "11".
            string result = "";
            switch (sizePoints)
            {
                case 5:
                    result = "八号";
                    break;
                case 5.5:
                    result = "七号";
                    break;
                case 6.5:
                    result = "小六";
                    break;
                case 7.5:
                    result = "六号";
                    break;
                case 9:
                    result = "小五";
                    break;
                case 10.5:
                    result = "五号";
                    break;
                case 12:
                    result = "小四";
                    break;
                case 14:
                    result = "四号";
                    break;
                case 15:
                    result = "小三";
                    break;
                case 16:
                    result = "三号";
                    break;
                case 18:
                    result = "小二";
                    break;
                case 22:
                    result = "二号";
                    break;
                case 24:
                    result = "小一";
                    break;
                case 26:
                    result = "一号";
                    break;
                case 36:
                    result = "小初";
                    break;
                default:
                    result = sizePoints.ToString();
                    break;
            }
            return result;
        }
        /// <summary>
        /// 行距转易读
        /// </summary>
        /// <param name="lineSpacingRule"></param>
        /// <returns></returns>
        public static string LineSpacingRuleToPlainText(string lineSpacingRule)
        {
            // Expects the WdLineSpacing member name as text; unknown names give an empty string,
            // not the input.
            string result = "";
            switch (lineSpacingRule)
            {
                case "wdLineSpaceSingle":
                    result = "单倍行距";
                    break;
                case "wdLineSpace1pt5":
                    result = "1.5倍行距";
                    break;
                case "wdLineSpaceDouble":
                    result = "双倍行距";
                    break;
                case "wdLineSpaceMultiple":
                    result = "多倍行距";
                    break;
                case "wdLineSpaceAtLeast":
                    result = "最小值";
                    break;
                case "wdLineSpaceExactly":
                    result = "固定值";
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// 对齐方式转易读
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static string AlignmentToPlainText(string alignment)
        {
            // Only the four listed alignment names are labelled; others give an empty string.
            string result = "";
            switch (alignment)
            {
                case "wdAlignParagraphCenter":
                    result = "居中对齐";
                    break;
                case "wdAlignParagraphJustify":
                    result = "两端对齐";
                    break;
                case "wdAlignParagraphLeft":
                    result = "向左对齐";
                    break;
                case "wdAlignParagraphRight":
                    result = "向右对齐";
                    break;
                default:
                    break;
            }
            return result;
        }
        public static string NumberStyleToPlainText(string numberstyle)
        {
            // Each label ends with a newline, and any style other than these four gives an empty
            // string.
            string result = "";
            if (numberstyle == WdListNumberStyle.wdListNumberStyleArabic.ToString())
                result = "阿拉伯数字\n";
            else if (numberstyle == WdListNumberStyle.wdListNumberStyleLowercaseRoman.ToString())
                result = "小写罗马数字\n";
            else if (numberstyle == WdListNumberStyle.wdListNumberStyleUppercaseRoman.ToString())
                result += "大写罗马数字\n";
            else if (numberstyle == WdListNumberStyle.wdListNumberStyleSimpChinNum1.ToString())
                result += "简体中文数字\n";
            return result;
        }
        public static WdColor ColorPlainTextToWdColor(string color)
        {
            // Only the Chinese names for black and red are recognised; anything else, including an
            // empty string, maps to automatic colour.
            switch (color)
            {
                case "黑色":
                    return WdColor.wdColorBlack;
                case "红色":
                    return WdColor.wdColorRed;
                default:
                    return WdColor.wdColorAutomatic;
            }
        }

        #endregion

        #region System相关

        /// <summary>
        /// 中文转数字
        /// </summary>
        /// <param name="digit"></param>
        /// <returns></returns>
        public static int StringToDigit(string digit)
        {
            //多位数：12、十一、二十三
            int number;
            // Text longer than one character is first tried as an integer, e.g. "12" gives 12.
            // Otherwise a 十 splits it into tens and units, each parsed recursively: "二十三" gives
            // 2*10+3 = 23, and a leading 十 counts as one ten, so "十一" gives 11. A trailing 十, as
            // in "二十", leaves a remainder that matches no case and adds 0, giving 20. Unrecognised
            // text returns 0.
            if (digit.Length > 1 && int.TryParse(digit, out number)) return number;
            int ten = digit.IndexOf('十');
            if (digit.Length > 1 && ten != -1)
                return (ten == 0 ? 1 : StringToDigit(digit.Substring(0, ten))) * 10 + StringToDigit(digit.Substring(ten + 1));
            switch (digit)
            {
                case "1": return 1;
                case "2": return 2;
                case "3": return 3;
                case "4": return 4;
                case "5": return 5;
                case "6": return 6;
                case "7": return 7;
                case "8": return 8;
                case "9": return 9;
                case "一": return 1;
                case "二": return 2;
                case "三": return 3;
                case "四": return 4;
                case "五": return 5;
                case "六": return 6;
                case "七": return 7;
                case "八": return 8;
                case "九": return 9;
                case "十": return 10;
            }
            return 0;
        }

        /// <summary>
        /// 浮点型数据相等比较
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <returns></returns>
        public static bool FloatCompare(float f1,float f2)
        {
            // Equal within an inclusive tolerance of 0.5, e.g. 10.5 and 10.9 match but 10.5 and
            // 11.1 do not.
            return Math.Abs(f1 - f2) <= 0.5;
        }
        #endregion

        #region password 
        /// <summary>
        /// 模板初始化,获取模板信息
        /// </summary>
        public static bool UseInit()
        {
            // TemplateID and InternetNeeded must be loaded before the network checks below; a
            // missing row leaves earlier GlobalVariable values as they were. A non-numeric
            // c_Internet throws in int.Parse.
            DataRow dr = SQliteOperator.QueryDataRow("select * from version");
            if (dr != null)
            {
                GlobalVariable.version = dr["c_Version"].ToString();
                GlobalVariable.TemplateID = dr["c_TemplateID"].ToString();
                GlobalVariable.InternetNeeded = Convert.ToBoolean(int.Parse(dr["c_Internet"].ToString()));
            }

            dr = SQliteOperator.QueryDataRow("select * from style");
            if (dr != null)
            {
                GlobalVariable.UniversityID = dr["c_University"].ToString();
            }

            // Offline with InternetNeeded stops start-up; offline without it skips the version
            // check and goes on to the licence check.
            if (!GlobalFunction.IsInternetConnected() && GlobalVariable.InternetNeeded)
            {
                MessageBox.Show("网络连接错误，请检查");
                return false;
            }
            else if (GlobalFunction.IsInternetConnected())
            {
                // Besides its result, CheckLatestVersion may set PluginName and isLogOn, which the
                // dialogs and the logon check below use. Results 2 and 3 both offer the template
                // package under UpdateAddress, but only 3 returns false. Result 4 also returns
                // false, while 0 and 1 go on.
                int availability = GlobalFunction.CheckLatestVersion();
                if (availability == 2)//非强制更新
                {
                    MessageBoxForForChk msgForFormat = new MessageBoxForForChk();
                    msgForFormat.Message = "检测到新版本,是否前往更新？";
                    msgForFormat.Header = GlobalVariable.PluginName;
                    msgForFormat.ButtonOk = "前往更新";
                    msgForFormat.url = UpdateAddress + GlobalVariable.TemplateID + ".zip";
                    msgForFormat.ShowDialog();
                }
                else if (availability == 3)//强制更新
                {
                    MessageBoxForForChk msgForFormat = new MessageBoxForForChk();
                    msgForFormat.Message = "检测到新版本，请更新后使用";
                    msgForFormat.Header = GlobalVariable.PluginName;
                    msgForFormat.ButtonOk = "前往更新";
                    msgForFormat.url = UpdateAddress + GlobalVariable.TemplateID + ".zip";
                    msgForFormat.ShowDialog();
                    return false;
                }
                else if (availability == 4)//不可用
                {
                    MessageBox.Show("当前软件不可用", GlobalVariable.PluginName);
                    return false;
                }
            }
            // The licence is parsed with a yyyy-MM-dd short date pattern and grants logon while
            // the current time is not later than it. A date-only value means midnight at the start
            // of that day. Parse errors are swallowed and leave isLogOn as it was.
            dr= SQliteOperator.QueryDataRow("select * from logonstate");

            if (dr != null)
            {
                try
                {
                    DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
                    dtFormat.ShortDatePattern = "yyyy-MM-dd";
                    DateTime dt = Convert.ToDateTime(dr["licence"].ToString(),dtFormat);
                    if (DateTime.Now <= dt)
                    {
                        GlobalVariable.isLogOn = true;
                    }
                }
                catch
                {
                }
                
            }
            //logon
            if (!GlobalVariable.isLogOn && GlobalVariable.InternetNeeded)
            {
                // Without logon when the internet is needed, start-up returns false. Online, the
                // logon form is shown modally first, but IsAvailable is still not set here.
                if (!GlobalFunction.IsInternetConnected()) return false;
                else
                {
                    MessageBox.Show("请先登录", GlobalVariable.PluginName);
                    LogOnForm logOnForm = new LogOnForm();
                    logOnForm.StartPosition = FormStartPosition.CenterScreen;
                    logOnForm.ShowDialog();
                    return false;
                }
            }
            // Reached only when none of the checks above returned false.
            GlobalVariable.IsAvailable = true;
            return true;
        }

        /// <summary>
        /// 服务器的连接，来自插件配置文件的设置 ServerConnection
        /// </summary>
        public static string ServerConnection
        {
            // Reads the ServerConnection setting from the config file beside this assembly, not
            // the host's, on every access; a missing key throws at .Value.
            get { return ConfigurationManager.OpenExeConfiguration(typeof(GlobalFunction).Assembly.Location).AppSettings.Settings["ServerConnection"].Value; }
        }

        /// <summary>
        /// 更新地址，在服务器的主机上
        /// </summary>
        public static string UpdateAddress
        {
            // Only the Server host of the MySQL connection string is kept; UseInit appends the
            // template ID and ".zip".
            get { return "http://" + new MySqlConnectionStringBuilder(ServerConnection).Server + ":8001/packages/?name="; }
        }

        //获取是否联网
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(int Description, int ReservedValue);
        public static bool IsInternetConnected()
        {
            // True reflects the system's connection state only, not whether the MySQL server is
            // reachable.
            return InternetGetConnectedState(0, 0);
        }
        /// <summary>
        /// 查找是否有新版本可用
        /// </summary>
        /// <returns>0:发生异常 1：最新 2：可更新 3：需要更新 4：不可用</returns>
        public static int CheckLatestVersion()
        {
            // Updates happen before the version decision: TemplateName is refreshed, and
            // PluginName is refreshed and saved locally when c_LocalPlugin is 1. A c_LoginFunc of
            // 0 sets isLogOn.
            string selectTemplate = "select * from Tbl_Template where c_TemplateID=@templateId";
            MySqlConnection conn = new MySqlConnection(ServerConnection);
            try
            {
                conn.Open();
                MySqlCommand command = conn.CreateCommand();
                command.CommandText = selectTemplate;
                command.Parameters.AddWithValue("@templateId", GlobalVariable.TemplateID);
                MySqlDataReader reader = command.ExecuteReader();
                if (reader.HasRows == true)
                {
                    reader.Read();
                    GlobalVariable.TemplateName = reader["c_TemplateName"].ToString();

                    if (reader["c_LocalPlugin"].ToString() == "1")
                    {
                        GlobalVariable.PluginName = reader["c_PluginName"].ToString();
                        // Doubling single quotes keeps the name inside the SQL string literal.
                        SQliteOperator.SqlExec("update version set c_PluginName='" + GlobalVariable.PluginName.Replace("'", "''") + "'");
                    }


                    if (reader["c_LoginFunc"].ToString() == "0")
                    {
                        GlobalVariable.isLogOn = true;
                    }

                    // Availability 4 wins over a version match; otherwise an equal version gives 1
                    // and a different one returns c_Availability as stored.
                    if (reader["c_Availability"].ToString() == "4") return 4;//不可用
                    if (reader["c_Version"].ToString() == GlobalVariable.version) return 1;//可用
                    else return int.Parse(reader["c_Availability"].ToString());
                }
            }
            catch (MySql.Data.MySqlClient.MySqlException)
            {
                // Only MySQL errors map to 0; other exceptions, such as a non-numeric
                // c_Availability, reach the caller, and finally still closes the connection.
                return 0;
            }
            finally
            {
                conn.Close();
            }
            // An unknown template ID, with no rows, also gives 0.
            return 0;
        }
        #endregion

       public static string ReplaceSpecial(string str)
        {
            // Removes spaces, brackets and a set of ASCII and full-width punctuation. If anything
            // was removed, "[^\.]*" is appended so the result, used as a regex, also accepts any
            // run of non-dot characters after it, e.g. "a,b" becomes "ab[^\.]*". Unchanged text is
            // returned as is.
            string patternStr = @"[ \[ \] \^ \-_*×――(^)（^）$%~!@#$…&%￥—+=<>《》!！??？:：•`·、。，；,.;""‘’“”  */-]";
            string result = Regex.Replace(str, patternStr, "");
            if (result != str)
                result = result + @"[^\.]*";
            return result;
        }

        public static string SelectPath()
        {
            // Cancelling the dialog returns an empty string.
            string foldPath = string.Empty;
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (folder.ShowDialog()== DialogResult.OK)
            {
                foldPath = folder.SelectedPath;
            }
            return foldPath;
        }

        public static bool IsInt(string str)
        {
            // Surrounding whitespace and a sign are accepted; decimals and values outside Int32
            // range give false.
            int toNum;
            return int.TryParse(str, out toNum);
        }

    }
}
