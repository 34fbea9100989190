/*
 * Holds shared static state for a Word add-in's format check: the Word application, the active
 * document and its whole-document range, error counters, collected comments, style tables read
 * from a local database, and regular expressions built from those tables. Initialize clears the
 * comment list and then runs LoadCoreVar, LoadTable, InitializeValue and LoadPattern in that
 * order. The order matters because InitializeValue and LoadPattern read rows of table_version and
 * table_style, which are assigned only by LoadTable. Any exception in these steps is caught and
 * printed, and Initialize returns false with whatever fields were already assigned left in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using MySql.Data.MySqlClient;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using System.Linq;
namespace 格式帮
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public static class GlobalVariable
    {
        /// 基础变量
        /// 
        //word的application
        public static Microsoft.Office.Interop.Word.Application _wordApplication;
        //全局word文档
        public static Document _document;
        //文档首尾字符
        public static Range _range;
        //程序开始运行的时间
        public static DateTime programStartTime;
        //程序运行时间，已废弃不用
        public static int programRunTime;
        //格式检测完成度
        public static float completion = 0;
        //所有图元
        public static Microsoft.Office.Core.MsoShapeType[] msoShapeTypes = {
            MsoShapeType.msoGroup ,//多个图像
            MsoShapeType.msoEmbeddedOLEObject ,//ole对象是表格
            MsoShapeType.msoCanvas ,//画布
            MsoShapeType.msoFreeform ,//任意多边形
            MsoShapeType.msoLinkedPicture ,//链接图片
            MsoShapeType.msoLinkedOLEObject ,//链接ole
            MsoShapeType.msoChart ,//图表 这个应该是什么库画的图片，math
            MsoShapeType.msoChart ,//图表效果图
            MsoShapeType.msoFreeform ,//应该是公式，开s方那种，任意多边形
            MsoShapeType.msoLinkedPicture ,//公式，带s方那种,链接图片
            MsoShapeType.msoMedia ,//公式 带3/4那种
            MsoShapeType.msoPicture ,//图像
            (MsoShapeType) 29 ,//数据库系统图片
            (MsoShapeType) 28 //mathtype公式
        };
        /// <summary>
        /// 内联图元
        /// </summary>
        public static Microsoft.Office.Interop.Word.WdInlineShapeType[] inlineShapePicType = {
            WdInlineShapeType.wdInlineShapeChart,
            WdInlineShapeType.wdInlineShapeDiagram,
            WdInlineShapeType.wdInlineShapeLinkedPicture,
            WdInlineShapeType.wdInlineShapeLockedCanvas,
            WdInlineShapeType.wdInlineShapePicture,
            WdInlineShapeType.wdInlineShapePictureHorizontalLine,
            WdInlineShapeType.wdInlineShapeWebVideo,
            WdInlineShapeType.wdInlineShapeEmbeddedOLEObject//OLE对象
        };
        /// <summary>
        /// Holds one entry, the OLE type name checked for formulas, separate from the inline shape
        /// kinds listed above.
        /// </summary>
        public static string[] inlineShapeOLEFormulaType = { "Equation" };

        public static string databasePassword = "<database-password>";

        /// 报表用的变量
        /// 
        //其他错误
        public static int errorCount = 0;
        //记录评论数
        public static List<Tuple<Range, string>> comments=new List<Tuple<Range, string>>();
        //提醒数，已废弃不用
        public static int remindCount = 0;
        //公式错误,页面错误,图片错误,参考文献错误,间隔号错误,样式错误,污染错误
        public static int formulaErrorCount = 0, pageErrorCount = 0, pictureErrorCount = 0, referenceErrorCount = 0, spacialErrorCount = 0, styleErrorCount = 0, tableErrorCount = 0
            ;

        //常用的变量，一些字符串信息

        public static string university = "", thesisType = "";
        /// <summary>
        /// Start empty so none is null before LoadTable writes the query text.
        /// </summary>
        public static string sql_component = "", sql_page = "", sql_style = "", sql_picture = "", sql_user = "", sql_version = "", sql_coverinfo="";
        /// <summary>
        /// Stay null until LoadTable assigns them; indexing row [0] of table_version or table_style
        /// before that throws.
        /// </summary>
        public static DataTable table_component, table_page, table_style, table_picture, table_user, table_version,table_coverinfo;
        //标题相关的正则表达式
        public static string[] patternTitlePrefix = { "", "", "", "" };
        /// <summary>
        /// Indexed by heading level 0 to 3 like the prefix array above; LoadPattern overwrites both
        /// from the style table.
        /// </summary>
        public static string[] patternTitleSuffix = { "", "", "", "" };
        public static string patternTitle1Connector = ".";
        public static string patternTitle2Connector = ".";
        public static string patternTitle3Connector = ".";
        /// <summary>
        /// Default used until LoadPattern rebuilds it; matches a chapter number at the start in
        /// digits or Chinese numerals, e.g. 第3章 or 第三章.
        /// </summary>
        public static string patternTitle0 = @"^第[0-9一二三四五六七八九十]+章";
        /// <summary>
        /// Requires text after the number that holds no dot: "2.1 方法" matches, while "2.1" alone
        /// and "2.1.3 步骤" fail, because the character after "2.1" must not be a dot.
        /// </summary>
        public static string patternTitle1 = @"^\d+\.\d+[^\.]+";
        public static string patternTitle2 = @"^\d+\.\d+\.\d+[^\.]+";
        public static string patternTitle3 = @"^\d+\.\d+\.\d+\.\d+[^\.]+";
        /// <summary>
        /// The Only variants match just the leading number with no text required after it, so "2.1"
        /// alone matches patternTitle1Only.
        /// </summary>
        public static string patternTitle0Only = @"^第[0-9一二三四五六七八九十]+章";
        public static string patternTitle1Only = @"^\d+\.\d+";
        public static string patternTitle2Only = @"^\d+\.\d+\.\d+";
        public static string patternTitle3Only = @"^\d+\.\d+\.\d+\.\d+";
        //题名正则表达式
        public static string patternTableTitleConnector = ".";
        public static string patternPictureTitleConnector = ".";
        /// <summary>
        /// "表2.1 结果" and "续表2.1" match; "表2.1 结果。" fails, because the optional tail excludes 。 and
        /// $ anchors the end.
        /// </summary>
        public static string patternTableTitle = @"^续*表\d+[\.-]\d+([^。]+)?$";
        public static string patternPictureTitle = @"^图\d+[\.-]\d+([^。]+)?$";
        //公式正则表达式
        public static string patternFormulaPrefix = "(";
        public static string patternFormulaConnector = ".";
        public static string patternFormulaSuffix = ")";
        /// <summary>
        /// Default matches a number such as "(3.2)" at the end of the text; the parentheses and dot
        /// are escaped.
        /// </summary>
        public static string patternFormula = @"\(\d+\.\d+\)$";
        //页码正则表达式
        public static string patternFooter = @"^[0-9一二三四五六七八九十]+";
        public static string patternFooterPrefix = "";
        public static string patternFooterSuffix = "";
        //参考文献正则表达式
        public static string patternReferencePrefix = "[";
        public static string patternReferenceSuffix = "]";
        /// <summary>
        /// Lookbehind and lookahead keep the brackets out of the match, so "见[12]" yields "12"; the
        /// leading [1-9] rejects "[0]" and "[05]". It is built here from the default prefix and
        /// suffix and rebuilt in LoadPattern.
        /// </summary>
        public static string patternReference =@"(?<=\" + patternReferencePrefix + @")([1-9][0-9]*?)(?=\" + patternReferenceSuffix + @")";
        /// <summary>
        /// A Word list numbering style name kept as a string; LoadPattern replaces it from the
        /// reference row.
        /// </summary>
        public static string referenceSeqNo = "wdListNumberStyleArabic";

        /// int、bool、用于判断的变量
        /// 
        //用来存储出现多级标题时每级的出现次数
        public static int[] Title = { 0, 0, 0, 0 };
        //日志是否开启
        public static bool isLogOn = false;

        //数据库新增变量
        public static string version = "1.0.0";
        public static string TemplateID = "1";
        public static string TemplateName = "未知模板";
        public static bool IsAvailable = false;
        public static string PluginName = "格式帮";
        public static bool InternetNeeded = true;
        public static string UniversityID = "";

        /// <summary>
        /// Both are reset by InitializeValue at the start of each check.
        /// </summary>
        public static string MaxSeqComponentName = "";
        public static List<string> ComponentNames = new List<string>();

        /// <summary>
        /// Reset to zero by InitializeValue.
        /// </summary>
        public static int WordCount = 0;
        public static int MainBodyPageNum = 0;



        /// <summary>
        /// 初始化变量
        /// </summary>
        /// <returns></returns>
        public static bool Initialize()
        {
            //每次开始check都清空评论区
            comments.Clear();
            // One try covers all four steps, so a failure in any of them skips the rest and leads
            // to the false return below.
            try
            {
                
                // Runs first so the document and range exist; LoadTable must precede
                // InitializeValue and LoadPattern, which read the loaded tables.
                LoadCoreVar();
                LoadTable();
                InitializeValue();
                LoadPattern();
                return true;
            }
            catch (Exception reason)
            {
                Console.WriteLine("error:" + reason.Message);
            }
            return false;
        }
        public static void InitializeValue()
        {
            // Chained assignment clears all four level counters at once.
            Title[0] = Title[1] = Title[2] = Title[3] = 0;
            GlobalVariable.errorCount = 0;
            GlobalVariable.remindCount = 0;
            GlobalVariable.formulaErrorCount = 0;
            GlobalVariable.pageErrorCount = 0;
            GlobalVariable.pictureErrorCount = 0;
            GlobalVariable.referenceErrorCount = 0;
            GlobalVariable.spacialErrorCount = 0;
            GlobalVariable.styleErrorCount = 0;
            GlobalVariable.tableErrorCount = 0;
            WordCount = 0;
            MainBodyPageNum = 0;
            MaxSeqComponentName = "";
            if (ComponentNames.Count != 0)
            {
                ComponentNames.Clear();
            }
            // Select() with no filter returns every row and [0] takes the first, so an empty
            // version table throws IndexOutOfRangeException, which Initialize catches.
            version = SQliteOperator.getElement(table_version.Select()[0], "c_Version", "");
            PluginName = SQliteOperator.getElement(table_version.Select()[0],"c_PluginName","");
            // Reads the first style row whatever its style name.
            UniversityID = SQliteOperator.getElement(table_style.Select()[0], "c_University", "");

        }

        /// <summary>
        /// GlobalVariable 加载核心的一些变量
        /// </summary>
        public static void LoadCoreVar()
        {
            /// 初始化1：全局word文档、首尾字符、时间等
            _wordApplication = Globals.ThisAddIn.Application;
            // Word throws if no document is open; Initialize catches that and returns false.
            _document = _wordApplication.ActiveDocument;
            // Range() with no arguments spans the whole document.
            _range = _document.Range();
            // Reset on each check so elapsed time counts from this run.
            programStartTime = DateTime.Now;
            programRunTime = 0;
            completion = 0;
        }

        /// <summary>
        /// GlobalVariable 表加载
        /// </summary>
        public static void LoadTable()
        {
            //读取当前页面要使用的格式表
            //格式规范
            sql_component = "select * from component";
            sql_page = "select * from page";
            sql_style = "select * from style";
            sql_picture = "select * from picture";
            sql_user = "select * from user";
            sql_version = "select * from version";
            sql_coverinfo = "select * from coverinfo";

            //获取格式表中存储的信息
            table_component = SQliteOperator.QueryDataTable(sql_component);
            table_page = SQliteOperator.QueryDataTable(sql_page);
            table_style = SQliteOperator.QueryDataTable(sql_style);
            table_picture = SQliteOperator.QueryDataTable(sql_picture);
            table_user = SQliteOperator.QueryDataTable(sql_user);
            table_version = SQliteOperator.QueryDataTable(sql_version);
        }

        public static void LoadPattern()
        {
            /// 生成各种正则表达式
            /// 标题的生成
            patternTitlePrefix[0] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='0'")[0], "c_SQNPrefix", "");
            patternTitleSuffix[0] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='0'")[0], "c_SQNSuffix", "");
            patternTitlePrefix[1] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='1'")[0], "c_SQNPrefix", "");
            patternTitleSuffix[1] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='1'")[0], "c_SQNSuffix", "");
            patternTitlePrefix[2] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='2'")[0], "c_SQNPrefix", "");
            patternTitleSuffix[2] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='2'")[0], "c_SQNSuffix", "");
            patternTitlePrefix[3] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='3'")[0], "c_SQNPrefix", "");
            patternTitleSuffix[3] = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='3'")[0], "c_SQNSuffix", "");
            patternTitle1Connector = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='1'")[0], "c_SQNConnector", patternTitle1Connector);
            patternTitle2Connector = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='2'")[0], "c_SQNConnector", patternTitle2Connector);
            patternTitle3Connector = SQliteOperator.getElement(table_style.Select("c_StyleName='正文' and c_Level='3'")[0], "c_SQNConnector", patternTitle3Connector);
            //为匹配转义字符补充部分，转义后的连接符StrictTitleCheck也可用
            if (patternTitle1Connector == ".") patternTitle1Connector = @"\.";
            if (patternTitle2Connector == ".") patternTitle2Connector = @"\.";
            if (patternTitle3Connector == ".") patternTitle3Connector = @"\.";
            patternTableTitleConnector = SQliteOperator.getElement(table_style.Select("c_StyleName='表题'")[0], "c_SQNConnector", patternTableTitleConnector);
            patternPictureTitleConnector = SQliteOperator.getElement(table_style.Select("c_StyleName='图题'")[0], "c_SQNConnector", patternPictureTitleConnector);
            // Level 0 passes its prefix and suffix through GlobalFunction.ReplaceSpecial before
            // inserting them, and then requires dot-free text after the numeral.
            patternTitle0 = @"^" + GlobalFunction.ReplaceSpecial(patternTitlePrefix[0]) + @"[0-9一二三四五六七八九十]+" + GlobalFunction.ReplaceSpecial(patternTitleSuffix[0]) + @"[^\.]+";
            // Level 1 with connector "." gives ^\d+\.\d+[^\.]+, which matches "2.1 方法" but not
            // "2018年起", because the connector is escaped above.
            patternTitle1 = @"^\d+" + patternTitle1Connector + @"\d+[^\.]+";
            // Level 2 uses the connector twice: "2.1.3 步骤" matches, but "2.1 方法" does not.
            patternTitle2 = @"^\d+" + patternTitle2Connector + @"\d+" + patternTitle2Connector + @"\d+[^\.]+";
            patternTitle3 = @"^\d+" + patternTitle3Connector + @"\d+" + patternTitle3Connector + @"\d+" + patternTitle3Connector + @"\d+[^\.]+";
            //标题不能含有点号，因为标题（是纯标题，无组成部分编号）不会有带点号的情况
            patternTitle0Only = @"^" + patternTitlePrefix[0] + @"[0-9一二三四五六七八九十]+" + patternTitleSuffix[0];
            patternTitle1Only = @"^" + patternTitlePrefix[1] + @"\d+" + patternTitle1Connector + @"\d+" + patternTitleSuffix[1];
            patternTitle2Only = @"^" + patternTitlePrefix[2] + @"\d+" + patternTitle2Connector + @"\d+" + patternTitle2Connector + @"\d+" + patternTitleSuffix[2];
            patternTitle3Only = @"^" + patternTitlePrefix[3] + @"\d+" + patternTitle3Connector + @"\d+" + patternTitle3Connector + @"\d+" + patternTitle3Connector + @"\d+" + patternTitleSuffix[3];

            //为匹配转义字符补充部分
            if (patternTableTitleConnector == ".")
            {
                patternTableTitleConnector = @"\.";
            }
            if (patternPictureTitleConnector == ".")
            {
                patternPictureTitleConnector = @"\.";
            }
            /// 题名
            patternTableTitle = @"^续*表\d+" + patternTableTitleConnector + @"\d+([^。]+)?$";
            patternPictureTitle = @"^图\d+" + patternPictureTitleConnector + @"\d+([^。]+)?$";


            /// 页脚
            patternFooterPrefix = SQliteOperator.getElement(table_style.Select("c_StyleName='页脚'")[0], "c_SQNPrefix", "");
            patternFooterSuffix = SQliteOperator.getElement(table_style.Select("c_StyleName='页脚'")[0], "c_SQNSuffix", "");
            // Prefix and suffix go in as they are; with prefix "第" and suffix "页", the pattern
            // matches "第12页".
            patternFooter = @"^" + patternFooterPrefix + @"[0-9一二三四五六七八九十]+" + patternFooterSuffix;


            /// 公式
            patternFormulaPrefix = SQliteOperator.getElement(table_style.Select("c_StyleName='表达式'")[0], "c_SQNPrefix", "(");
            patternFormulaConnector = SQliteOperator.getElement(table_style.Select("c_StyleName='表达式'")[0], "c_SQNConnector", ".");
            patternFormulaSuffix = SQliteOperator.getElement(table_style.Select("c_StyleName='表达式'")[0], "c_SQNSuffix", ")");
            // The dot is escaped here, as for the title connectors.
            if (patternFormulaConnector == @".")
            {
                patternFormulaConnector = @"\.";
            }
            // A backslash is put before the prefix and the suffix; with the defaults, this builds
            // \(\d+\.\d+\)$, which matches "(3.2)" at the end of the text.
            patternFormula = @"\" + patternFormulaPrefix + @"\d+" + patternFormulaConnector + @"\d+\" + patternFormulaSuffix + "$";


            /// 参考文献
            patternReferencePrefix = SQliteOperator.getElement(table_style.Select("c_StyleName='参考文献' and c_Level='-1'")[0], "c_SQNPrefix", "[");
            patternReferenceSuffix = SQliteOperator.getElement(table_style.Select("c_StyleName='参考文献' and c_Level='-1'")[0], "c_SQNSuffix", "]");
            referenceSeqNo = SQliteOperator.getElement(table_style.Select("c_StyleName='参考文献' and c_Level='-1'")[0], "c_SQNo", "wdListNumberStyleArabic");
            // Same form as the field initializer, but using the loaded prefix and suffix, each
            // preceded by a backslash; "[" and "]" reproduce the default pattern.
            patternReference = @"(?<=\" + patternReferencePrefix + @")([1-9][0-9]*?)(?=\" + patternReferenceSuffix + @")";
        }
    }
}
