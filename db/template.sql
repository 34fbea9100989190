-- The format template the add-in checks against (SQLite). SQliteOperator makes template.db
-- from this file beside the add-in on first use.
CREATE TABLE version (c_Version TEXT, c_TemplateID TEXT, c_Internet TEXT, c_PluginName TEXT);
INSERT INTO version VALUES ('1.0.0', '1', '1', '格式帮');

-- Parts of the thesis: found by c_KeyWords, in the order of c_Sequence; c_WordLimit is "min,max" or "min".
CREATE TABLE component (c_ComponentName TEXT, c_KeyWords TEXT, c_Required TEXT, c_Sequence INTEGER, c_WordLimit TEXT);
INSERT INTO component VALUES
  ('摘要', '摘要', 'TRUE', 1, '200,800'),
  ('英文摘要', 'Abstract', 'TRUE', 2, NULL),
  ('目录', '目录', 'TRUE', 3, NULL),
  ('正文', '第1章', 'TRUE', 4, NULL),
  ('结论', '结论', 'TRUE', 5, NULL),
  ('参考文献', '参考文献', 'TRUE', 6, NULL),
  ('致谢', '致谢', 'FALSE', 7, NULL),
  ('中文关键词', '关键词', NULL, NULL, '3,5'),
  ('英文关键词', 'Key words', NULL, NULL, '3,5');

-- Lengths in centimetres.
CREATE TABLE page (c_PageWidth TEXT, c_PageHeight TEXT, c_TopMargin TEXT, c_BottomMargin TEXT, c_LeftMargin TEXT,
  c_RightMargin TEXT, c_Gutter TEXT, c_HeaderDistance TEXT, c_FooterDistance TEXT, c_Orientation TEXT);
INSERT INTO page VALUES ('21', '29.7', '2.54', '2.54', '3.17', '3.17', '0', '1.5', '1.75', '纵向');

-- A NULL value is not checked. c_Level: 0 a part's title or a chapter, 1-3 sections, -1 body text.
-- A title's number is c_SQNPrefix, the number and c_SQNSuffix; the suffix's space stands between number and title.
CREATE TABLE style (c_StyleName TEXT, c_Level TEXT, c_University TEXT, c_SQNPrefix TEXT, c_SQNSuffix TEXT,
  c_SQNConnector TEXT, c_SQNo TEXT, c_Alignment TEXT, c_LineSpacing TEXT, c_LineSpacingRule TEXT,
  c_LineUnitBefore TEXT, c_LineUnitAfter TEXT, c_LeftIndent TEXT, c_CharacterUnitLeftIndent TEXT,
  c_RightIndent TEXT, c_CharacterUnitRightIndent TEXT, c_FirstLineIndent TEXT, c_CharacterUnitFirstLineIndent TEXT,
  c_NameAscii TEXT, c_NameFarEast TEXT, c_Size TEXT, c_FontSpacing TEXT, c_Scaling TEXT, c_Italic TEXT, c_Bold TEXT,
  c_StrikeThrough TEXT, c_DoubleStrikeThrough TEXT, c_UnderLine TEXT, c_Hidden TEXT, c_FontColor TEXT);
INSERT INTO style (c_StyleName, c_Level, c_SQNPrefix, c_SQNSuffix, c_SQNConnector, c_Alignment, c_LineSpacingRule,
  c_CharacterUnitFirstLineIndent, c_NameAscii, c_NameFarEast, c_Size, c_Bold) VALUES
  ('正文', '0', '第', '章 ', NULL, 'wdAlignParagraphCenter', 'wdLineSpaceSingle', '0', 'Times New Roman', '黑体', '三号', 'FALSE'),
  ('正文', '1', NULL, ' ', '.', 'wdAlignParagraphLeft', 'wdLineSpaceSingle', '0', 'Times New Roman', '黑体', '四号', 'FALSE'),
  ('正文', '2', NULL, ' ', '.', 'wdAlignParagraphLeft', 'wdLineSpaceSingle', '0', 'Times New Roman', '黑体', '小四', 'FALSE'),
  ('正文', '3', NULL, ' ', '.', 'wdAlignParagraphLeft', 'wdLineSpaceSingle', '0', 'Times New Roman', '黑体', '小四', 'FALSE'),
  ('正文', '-1', NULL, NULL, NULL, 'wdAlignParagraphJustify', 'wdLineSpaceSingle', '2', 'Times New Roman', '宋体', '小四', NULL),
  ('图题', '-1', NULL, NULL, '.', 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '宋体', '五号', NULL),
  ('表题', '-1', NULL, NULL, '.', 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '宋体', '五号', NULL),
  ('表格', '-1', NULL, NULL, NULL, NULL, NULL, NULL, 'Times New Roman', '宋体', '五号', NULL),
  ('表达式', '-1', '(', ')', '.', NULL, NULL, NULL, NULL, NULL, NULL, NULL),
  ('页眉', '-1', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '宋体', '小五', NULL),
  ('页脚', '-1', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '宋体', '小五', NULL),
  ('目录', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '三号', NULL),
  ('目录', '1', NULL, NULL, NULL, NULL, NULL, NULL, 'Times New Roman', '黑体', '小四', NULL),
  ('目录', '2', NULL, NULL, NULL, NULL, NULL, NULL, 'Times New Roman', '宋体', '小四', NULL),
  ('目录', '3', NULL, NULL, NULL, NULL, NULL, NULL, 'Times New Roman', '宋体', '小四', NULL),
  ('摘要论文标题', '1', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '二号', NULL),
  ('摘要', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '三号', NULL),
  ('摘要', '-1', NULL, NULL, NULL, 'wdAlignParagraphJustify', NULL, '2', 'Times New Roman', '宋体', '小四', NULL),
  ('中文关键词', '-1', NULL, NULL, '；', NULL, NULL, NULL, 'Times New Roman', '宋体', '小四', NULL),
  ('英文摘要论文标题', '1', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', NULL, '二号', 'TRUE'),
  ('英文摘要', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', NULL, '三号', 'TRUE'),
  ('英文摘要', '-1', NULL, NULL, NULL, 'wdAlignParagraphJustify', NULL, NULL, 'Times New Roman', NULL, '小四', NULL),
  ('英文关键词', '-1', NULL, NULL, ';', NULL, NULL, NULL, 'Times New Roman', NULL, '小四', NULL),
  ('结论', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '三号', NULL),
  ('结论', '-1', NULL, NULL, NULL, 'wdAlignParagraphJustify', NULL, '2', 'Times New Roman', '宋体', '小四', NULL),
  ('参考文献', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '三号', NULL),
  ('参考文献', '-1', '[', ']', NULL, 'wdAlignParagraphLeft', NULL, NULL, 'Times New Roman', '宋体', '五号', NULL),
  ('致谢', '0', NULL, NULL, NULL, 'wdAlignParagraphCenter', NULL, NULL, 'Times New Roman', '黑体', '三号', NULL),
  ('致谢', '-1', NULL, NULL, NULL, 'wdAlignParagraphJustify', NULL, '2', 'Times New Roman', '宋体', '小四', NULL);
UPDATE style SET c_University = '示例大学', c_Italic = 'FALSE', c_StrikeThrough = 'FALSE', c_DoubleStrikeThrough = 'FALSE',
  c_UnderLine = 'wdUnderlineNone', c_Hidden = 'FALSE', c_FontColor = '黑色' WHERE c_StyleName <> '表达式';
UPDATE style SET c_SQNo = 'wdListNumberStyleArabic' WHERE c_StyleName = '参考文献';

-- Sizes in centimetres.
CREATE TABLE picture (c_Type TEXT, c_WrapType TEXT, c_Height TEXT, c_Width TEXT);
INSERT INTO picture VALUES ('页眉插图', 'wdWrapSquare', '1', '3');

-- The logged-on user and the licence date (yyyy-MM-dd); both empty until someone logs on.
CREATE TABLE user (c_UserID TEXT, c_Password TEXT);
CREATE TABLE logonstate (licence TEXT);

-- One row per format check.
CREATE TABLE record (c_Time TEXT, c_DocumentName TEXT, c_TemplateID TEXT, c_ErrorCount INTEGER, c_RemindCount INTEGER,
  c_WordCount INTEGER);
