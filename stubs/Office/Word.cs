// Stand-in for Word and the Office runtime (not COM): Word's object model over an in-memory
// document (sections, paragraphs, tables, shapes), which Documents.Open reads from an XML file
// (Reader.cs). Only the members that the add-in and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Core
{
    public enum MsoShapeType
    {
        msoAutoShape = 1, msoCallout, msoChart, msoComment, msoFreeform, msoGroup, msoEmbeddedOLEObject,
        msoFormControl, msoLine, msoLinkedOLEObject, msoLinkedPicture, msoOLEControlObject, msoPicture,
        msoPlaceholder, msoTextEffect, msoMedia, msoTextBox, msoScriptAnchor, msoTable, msoCanvas,
        msoDiagram, msoInk, msoInkComment, msoSmartArt
    }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdParagraphAlignment { wdAlignParagraphLeft, wdAlignParagraphCenter, wdAlignParagraphRight, wdAlignParagraphJustify, wdAlignParagraphDistribute }
    public enum WdLineSpacing { wdLineSpaceSingle, wdLineSpace1pt5, wdLineSpaceDouble, wdLineSpaceAtLeast, wdLineSpaceExactly, wdLineSpaceMultiple }
    public enum WdOutlineLevel { wdOutlineLevel1 = 1, wdOutlineLevel2, wdOutlineLevel3, wdOutlineLevel4, wdOutlineLevel5, wdOutlineLevel6, wdOutlineLevel7, wdOutlineLevel8, wdOutlineLevel9, wdOutlineLevelBodyText }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorRed = 255, wdColorDarkRed = 128, wdColorYellow = 65535, wdColorBrightGreen = 65280, wdColorGreen = 32768, wdColorBlue = 16711680, wdColorGray50 = 8421504, wdColorWhite = 16777215 }
    public enum WdUnderline { wdUnderlineNone, wdUnderlineSingle, wdUnderlineWords, wdUnderlineDouble, wdUnderlineDotted, wdUnderlineThick = 6, wdUnderlineDash, wdUnderlineDotDash = 9, wdUnderlineDotDotDash, wdUnderlineWavy }
    public enum WdInformation { wdActiveEndAdjustedPageNumber = 1, wdActiveEndSectionNumber, wdActiveEndPageNumber, wdNumberOfPagesInDocument }
    public enum WdOrientation { wdOrientPortrait, wdOrientLandscape }
    public enum WdWrapType { wdWrapSquare, wdWrapTight, wdWrapThrough, wdWrapNone, wdWrapTopBottom, wdWrapBehind, wdWrapFront = 3, wdWrapInline = 7 }
    public enum WdBorderType { wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4, wdBorderHorizontal = -5, wdBorderVertical = -6 }
    public enum WdLineStyle { wdLineStyleNone, wdLineStyleSingle, wdLineStyleDot, wdLineStyleDashSmallGap, wdLineStyleDashLargeGap, wdLineStyleDashDot, wdLineStyleDashDotDot, wdLineStyleDouble, wdLineStyleTriple }
    public enum WdConstants { wdUndefined = 9999999, wdToggle = 9999998 }
    public enum WdListNumberStyle { wdListNumberStyleArabic, wdListNumberStyleUppercaseRoman, wdListNumberStyleLowercaseRoman, wdListNumberStyleUppercaseLetter, wdListNumberStyleLowercaseLetter, wdListNumberStyleArabicFullWidth = 14, wdListNumberStyleArabicLZ = 22, wdListNumberStyleBullet, wdListNumberStyleSimpChinNum1 = 37, wdListNumberStyleSimpChinNum2, wdListNumberStyleSimpChinNum3, wdListNumberStyleSimpChinNum4, wdListNumberStyleNone = 255 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1, wdHeaderFooterFirstPage, wdHeaderFooterEvenPages }
    public enum WdRectangleType { wdTextRectangle, wdShapeRectangle }
    public enum WdSectionStart { wdSectionContinuous, wdSectionNewColumn, wdSectionNewPage, wdSectionEvenPage, wdSectionOddPage }
    public enum WdInlineShapeType { wdInlineShapeEmbeddedOLEObject = 1, wdInlineShapeLinkedOLEObject, wdInlineShapePicture, wdInlineShapeLinkedPicture, wdInlineShapeOLEControlObject, wdInlineShapeHorizontalLine, wdInlineShapePictureHorizontalLine, wdInlineShapeChart = 12, wdInlineShapeDiagram, wdInlineShapeLockedCanvas, wdInlineShapeSmartArt, wdInlineShapeWebVideo }

    /// <summary>Word's collections: Count, a 1-based indexer, enumeration (over a copy, so items may be deleted meanwhile).</summary>
    public abstract class WdCollection<T> : IEnumerable<T>
    {
        internal List<T> L = new List<T>();
        public int Count => L.Count;
        public T this[int Index] => L[Index - 1];
        public IEnumerator<T> GetEnumerator() => L.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Paragraphs : WdCollection<Paragraph>
    {
        public Paragraph First => L.FirstOrDefault();
        public Paragraph Last => L.LastOrDefault();
    }
    public class Sections : WdCollection<Section> { }
    public class Tables : WdCollection<Table> { }
    public class Rows : WdCollection<Row> { }
    public class InlineShapes : WdCollection<InlineShape> { }
    public class ShapeRange : WdCollection<Shape> { }
    public class OMaths : WdCollection<OMath> { }
    public class TablesOfContents : WdCollection<TableOfContents> { }
    public class ListLevels : WdCollection<ListLevel> { }
    public class Pages : WdCollection<Page> { }
    public class Rectangles : WdCollection<Rectangle> { }

    /// <summary>One text: the main story, a header, a footer or a comment. '\a' stands for a cell or row end mark.</summary>
    internal class Story
    {
        internal Document D;
        internal Section Sec; // a header's or footer's section
        internal StringBuilder T = new StringBuilder();
        internal List<Font> F = new List<Font>(); // each character's font
        internal List<Paragraph> Ps = new List<Paragraph>();
        internal List<Table> Ts = new List<Table>();
        internal List<InlineShape> Pics = new List<InlineShape>();
        internal List<Shape> Shapes = new List<Shape>();
        internal List<OMath> Maths = new List<OMath>();
        internal Story(Document d, Section s = null) { D = d; Sec = s; }
        internal int Len => T.Length;
        internal void Add(char c, Font f) { T.Append(c); F.Add(f); }
        internal static int Int(object o, int d) => o == null || o is System.Reflection.Missing ? d : Convert.ToInt32(o);
    }

    public class Application
    {
        public Application() { Documents = new Documents { App = this }; }
        public Documents Documents { get; }
        public Document ActiveDocument { get; internal set; }
        /// <summary>
        /// Builds a new Window and Pane on every read, whereas Word returns its existing window.
        /// The pane carries only the application.
        /// </summary>
        public Window ActiveWindow => new Window { ActivePane = new Pane { App = this } };
        public string StatusBar { get; set; } = "";
        /// <summary>
        /// A fixed default, whereas Word takes the name from its user options. Comments.Add stamps
        /// each new comment with it.
        /// </summary>
        public string UserName { get; set; } = "User";
        public float CentimetersToPoints(float Centimeters) => (float)(Centimeters * 72 / 2.54);
        public float PointsToCentimeters(float Points) => (float)(Points * 2.54 / 72);
    }

    public class Documents : WdCollection<Document>
    {
        internal Application App;
        public Document Open(string FileName)
        {
            var d = Reader.Load(App, FileName);
            L.Add(d);
            return App.ActiveDocument = d;
        }
    }

    public class Window { public Pane ActivePane { get; internal set; } }
    public class Pane
    {
        internal Application App;
        /// <summary>
        /// The layout is computed on the first read and cached on the document. Later edits to the
        /// text therefore move no page break or rectangle, unlike Word, which lays the pages out
        /// again.
        /// </summary>
        public Pages Pages => new Pages { L = App.ActiveDocument.Pages ??= Reader.Layout(App.ActiveDocument) };
    }
    public class Page { public Rectangles Rectangles { get; } = new Rectangles(); }
    public class Rectangle
    {
        public WdRectangleType RectangleType { get; internal set; }
        public Range Range { get; internal set; }
        public int Top { get; internal set; }
        public int Left { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public class Document
    {
        internal Story Main;
        internal List<Section> Secs = new List<Section>();
        internal List<TableOfContents> Tocs = new List<TableOfContents>();
        internal List<int> Breaks; // positions where a new page begins
        internal List<Page> Pages;
        internal Document(Application app, string path)
        {
            Application = app; FullName = path; Main = new Story(this);
            Bookmarks = new Bookmarks { D = this }; Comments = new Comments { D = this };
        }
        public Application Application { get; }
        public string FullName { get; }
        public string Name => Path.GetFileName(FullName);
        public Range Range(object Start = null, object End = null) => new Range(Main, Story.Int(Start, 0), Story.Int(End, Main.Len));
        public Paragraphs Paragraphs => Range().Paragraphs;
        public Sections Sections => new Sections { L = Secs };
        public Tables Tables => new Tables { L = Main.Ts };
        public InlineShapes InlineShapes => Range().InlineShapes;
        public TablesOfContents TablesOfContents => new TablesOfContents { L = Tocs };
        public Bookmarks Bookmarks { get; }
        public Comments Comments { get; }
        public void DeleteAllComments() => Comments.L.Clear();
        internal int Page(int pos) => 1 + Breaks.Count(b => b <= pos);
    }

    public class Range
    {
        internal Story S;
        internal Range(Story s, int start, int end) { S = s; Start = Math.Max(0, Math.Min(start, s.Len)); End = Math.Max(Start, Math.Min(end, s.Len)); }
        public int Start { get; set; }
        public int End { get; set; }
        public Document Document => S.D;
        public string Text => S.T.ToString(Start, End - Start).Replace("\a", "\r\a");
        bool Overlaps(int a, int b) => Start == End ? a <= Start && (Start < b || b == S.Len) : a < End && b > Start;
        bool Holds(int pos) => Start <= pos && pos < End;
        public Paragraphs Paragraphs => new Paragraphs { L = S.Ps.Where(p => Overlaps(p.Start, p.End)).ToList() };
        public Tables Tables => new Tables { L = S.Ts.Where(t => Overlaps(t.Start, t.End)).ToList() };
        public InlineShapes InlineShapes => new InlineShapes { L = S.Pics.Where(x => Holds(x.Pos)).ToList() };
        public OMaths OMaths => new OMaths { L = S.Maths.Where(x => Holds(x.Start)).ToList() };
        public ShapeRange ShapeRange => new ShapeRange { L = S.Shapes.Where(x => Holds(x.Pos) || Start == End && x.Pos == Start).ToList() };
        public ListFormat ListFormat => Paragraphs.First?.ListFormat ?? new ListFormat();
        /// <summary>
        /// A fresh object that holds only the first paragraph's alignment. Setting it changes no
        /// paragraph, and mixed alignments are not reported as wdUndefined, unlike Word.
        /// </summary>
        public ParagraphFormat ParagraphFormat => new ParagraphFormat { Alignment = Paragraphs.First?.Alignment ?? WdParagraphAlignment.wdAlignParagraphJustify };
        /// <summary>Over the characters of the range, less its final paragraph mark; a collapsed range reads the character at Start.</summary>
        public Font Font
        {
            get
            {
                int a = Start, b = End;
                if (b - a > 1 && (S.T[b - 1] == '\r' || S.T[b - 1] == '\a')) b--;
                if (a == b) { a = Math.Min(a, S.Len - 1); b = a + 1; }
                // The result is a new merged Font, so setting its properties changes no text,
                // unlike Word, where Range.Font formats the range.
                return a < 0 ? new Font() : Font.Merge(S.F.GetRange(a, b - a));
            }
        }
        public int Bold => Font.Bold;
        public int Italic => Font.Italic;
        public Info Information => new Info { R = this };
        /// <summary>
        /// Only the page-number and page-count kinds are answered, and every other WdInformation
        /// value gives null, unlike Word. A header or footer reports the page where its section
        /// starts.
        /// </summary>
        public dynamic get_Information(WdInformation Type) =>
            Type == WdInformation.wdActiveEndPageNumber || Type == WdInformation.wdActiveEndAdjustedPageNumber
                ? S.D.Page(S.Sec != null ? S.Sec.Start : Math.Max(Start, End - 1))
            : Type == WdInformation.wdNumberOfPagesInDocument ? S.D.Page(S.D.Main.Len - 1) : (object)null;
        public class Info
        {
            internal Range R;
            public dynamic this[WdInformation Type] => R.get_Information(Type);
        }
    }

    public class ParagraphFormat { public WdParagraphAlignment Alignment { get; set; } }

    public class Paragraph
    {
        internal Story S;
        internal int Start, End, Index;
        internal Font Font { get; set; } = new Font(); // the default of the paragraph's runs
        internal ListFormat ListFormat { get; set; } = new ListFormat();
        public Range Range => new Range(S, Start, End);
        public WdParagraphAlignment Alignment { get; set; } = WdParagraphAlignment.wdAlignParagraphJustify;
        public float LineSpacing { get; set; } = 12;
        public WdLineSpacing LineSpacingRule { get; set; }
        public float LineUnitBefore { get; set; }
        public float LineUnitAfter { get; set; }
        public float LeftIndent { get; set; }
        public float RightIndent { get; set; }
        public float FirstLineIndent { get; set; }
        public float CharacterUnitLeftIndent { get; set; }
        public float CharacterUnitRightIndent { get; set; }
        public float CharacterUnitFirstLineIndent { get; set; }
        public WdOutlineLevel OutlineLevel { get; set; } = WdOutlineLevel.wdOutlineLevelBodyText;
        public Paragraph Previous(object Count = null) => Step(-Story.Int(Count, 1));
        public Paragraph Next(object Count = null) => Step(Story.Int(Count, 1));
        Paragraph Step(int d) => Index + d >= 0 && Index + d < S.Ps.Count ? S.Ps[Index + d] : null;
    }

    public class Font
    {
        public string NameAscii { get; set; } = "Times New Roman";
        public string NameFarEast { get; set; } = "宋体";
        public string Name { get => NameAscii; set => NameAscii = value; }
        public float Size { get; set; } = 10.5f;
        public float Spacing { get; set; }
        public int Scaling { get; set; } = 100;
        public int Bold { get; set; }
        public int Italic { get; set; }
        public int StrikeThrough { get; set; }
        public int DoubleStrikeThrough { get; set; }
        public int Hidden { get; set; }
        public WdUnderline Underline { get; set; }
        public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
        internal Font Copy() => (Font)MemberwiseClone();
        /// <summary>Each value where all fonts agree; else 9999999 (wdUndefined), or "" for a name.</summary>
        internal static Font Merge(List<Font> fonts)
        {
            var r = new Font();
            var fs = fonts.Distinct().ToList();
            foreach (var p in typeof(Font).GetProperties())
            {
                var v = fs.Select(f => p.GetValue(f)).Distinct().ToList();
                var t = p.PropertyType;
                p.SetValue(r, v.Count == 1 ? v[0] : t == typeof(string) ? "" : t.IsEnum ? Enum.ToObject(t, 9999999) : Convert.ChangeType(9999999, t));
            }
            return r;
        }
    }

    public class ListFormat
    {
        public string ListString { get; set; } = "";
        public ListTemplate ListTemplate { get; set; } // null for a paragraph that is no list item
    }
    public class ListTemplate { public ListLevels ListLevels { get; } = new ListLevels { L = Enumerable.Range(0, 9).Select(i => new ListLevel()).ToList() }; }
    public class ListLevel { public WdListNumberStyle NumberStyle { get; set; } }

    public class Section
    {
        internal Document D;
        internal int Start, End;
        internal List<object> Blocks = new List<object>(); // its body's paragraphs and tables
        internal Section(Document d) { D = d; Headers = new HeadersFooters { Sec = this }; Footers = new HeadersFooters { Sec = this }; }
        public Range Range => new Range(D.Main, Start, End);
        public PageSetup PageSetup { get; } = new PageSetup();
        public HeadersFooters Headers { get; }
        public HeadersFooters Footers { get; }
    }

    public class PageSetup
    {
        public float PageWidth { get; set; } = 595.3f;
        public float PageHeight { get; set; } = 841.9f;
        public float TopMargin { get; set; } = 72;
        public float BottomMargin { get; set; } = 72;
        public float LeftMargin { get; set; } = 90;
        public float RightMargin { get; set; } = 90;
        public float Gutter { get; set; }
        public float HeaderDistance { get; set; } = 42.55f;
        public float FooterDistance { get; set; } = 49.6f;
        public WdOrientation Orientation { get; set; }
        public WdSectionStart SectionStart { get; set; } = WdSectionStart.wdSectionNewPage;
    }

    public class HeadersFooters
    {
        internal Section Sec;
        readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> d = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();
        public HeaderFooter this[WdHeaderFooterIndex Index] =>
            d.TryGetValue(Index, out var h) ? h : d[Index] = new HeaderFooter { S = new Story(Sec.D, Sec) };
    }
    public class HeaderFooter
    {
        internal Story S;
        public Range Range => new Range(S, 0, S.Len);
    }

    public class Table
    {
        internal Story S;
        internal int Start, End;
        internal List<Row> R = new List<Row>();
        public Range Range => new Range(S, Start, End);
        public Rows Rows => new Rows { L = R };
    }
    public class Row
    {
        internal List<List<Paragraph>> Cells = new List<List<Paragraph>>();
        public Borders Borders { get; internal set; }
    }
    public class Borders
    {
        internal WdLineStyle Style;
        readonly Dictionary<WdBorderType, Border> d = new Dictionary<WdBorderType, Border>();
        public Border this[WdBorderType Index] => d.TryGetValue(Index, out var b) ? b : d[Index] = new Border { LineStyle = Style };
    }
    public class Border { public WdLineStyle LineStyle { get; set; } }

    public class InlineShape
    {
        internal Story S;
        internal int Pos;
        internal string ClassType { set => OLEFormat = new OLEFormat { ClassType = value }; }
        public WdInlineShapeType Type { get; set; } = WdInlineShapeType.wdInlineShapePicture;
        public OLEFormat OLEFormat { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public Range Range => new Range(S, Pos, Pos + 1);
    }
    public class OLEFormat { public string ClassType { get; set; } }

    public class Shape
    {
        internal Story S;
        internal int Pos;
        public Microsoft.Office.Core.MsoShapeType Type { get; set; } = Microsoft.Office.Core.MsoShapeType.msoPicture;
        public WrapFormat WrapFormat { get; } = new WrapFormat();
        public float Width { get; set; }
        public float Height { get; set; }
        public float Top { get; set; }
        public float Left { get; set; }
        public Range Anchor => new Range(S, Pos, Pos);
    }
    public class WrapFormat { public WdWrapType Type { get; set; } }

    public class OMath
    {
        internal Story S;
        internal int Start, End;
        public Range Range => new Range(S, Start, End);
    }

    public class TableOfContents
    {
        internal Story S;
        internal int Start, End;
        public Range Range => new Range(S, Start, End);
    }

    public class Bookmarks : WdCollection<Bookmark>
    {
        internal Document D;
        public Bookmark Add(string Name, object Range = null)
        {
            var b = new Bookmark { D = D, Name = Name, Range = Range as Word.Range ?? D.Range(0, 0) };
            L.RemoveAll(x => x.Name == Name);
            L.Add(b);
            L.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
            return b;
        }
        public bool Exists(string Name) => L.Any(x => x.Name == Name);
    }
    public class Bookmark
    {
        internal Document D;
        public string Name { get; internal set; }
        public Range Range { get; internal set; }
        public void Delete() => D.Bookmarks.L.Remove(this);
    }

    /// <summary>Kept in the order of their scopes' starts, as Word lists them.</summary>
    public class Comments : WdCollection<Comment>
    {
        internal Document D;
        public Comment Add(Range Range, object Text = null)
        {
            var s = new Story(D);
            foreach (var ch in Text?.ToString() ?? "") s.Add(ch, new Font());
            var c = new Comment { D = D, Scope = Range, Range = new Range(s, 0, s.Len), Author = D.Application.UserName };
            L.Insert(L.FindLastIndex(x => x.Scope.Start <= Range.Start) + 1, c);
            return c;
        }
    }
    public class Comment
    {
        internal Document D;
        public Range Scope { get; internal set; }
        public Range Range { get; internal set; }
        public string Author { get; set; }
        public Contact Contact => new Contact { Name = Author };
        public void Delete() => D.Comments.L.Remove(this);
        /// <summary>
        /// Replies do not exist in this stub, so this deletes only the comment itself. In Word it
        /// also deletes the comment's replies.
        /// </summary>
        public void DeleteRecursively() => Delete();
    }
    public class Contact { public string Name { get; set; } }
}
