// Stand-in for Word and the Office runtime (not COM): reads a document from the host's XML file
// (attributes are the Word member names they set, applied by reflection) and lays it out in pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    internal static class Reader
    {
        internal static Document Load(Application app, string path)
        {
            var x = new XmlDocument { PreserveWhitespace = true };
            x.Load(path);
            var d = new Document(app, Path.GetFullPath(path));
            var secs = Els(x.DocumentElement).Where(e => e.Name == "section").ToList();
            foreach (var e in secs.Count > 0 ? secs : new List<XmlElement> { x.DocumentElement })
            {
                var s = new Section(d) { Start = d.Main.Len };
                if (secs.Count > 0) Set(e, s);
                foreach (var c in Els(e))
                    if (c.Name == "header" || c.Name == "footer")
                        foreach (var k in Els(c))
                            Block(k, (c.Name == "header" ? s.Headers : s.Footers)[WdHeaderFooterIndex.wdHeaderFooterPrimary].S, new List<object>());
                    else Block(c, d.Main, s.Blocks);
                s.End = d.Main.Len;
                d.Secs.Add(s);
            }
            d.Breaks = d.Main.Ps.Where(p => d.Main.T.ToString(p.Start, p.End - p.Start).Contains('\f')).Select(p => p.End)
                .Concat(d.Secs.Skip(1).Where(s => s.PageSetup.SectionStart >= WdSectionStart.wdSectionNewPage).Select(s => s.Start)).ToList();
            return d;
        }

        static IEnumerable<XmlElement> Els(XmlNode n) => n.ChildNodes.OfType<XmlElement>();

        static void Block(XmlElement e, Story st, List<object> blocks)
        {
            if (e.Name == "p" || e.Name == "pagebreak") blocks.Add(Para(e, st));
            else if (e.Name == "table") blocks.Add(Table(e, st));
            else if (e.Name == "toc")
            {
                var t = new TableOfContents { S = st, Start = st.Len };
                foreach (var k in Els(e)) Block(k, st, blocks);
                t.End = st.Len;
                st.D.Tocs.Add(t);
            }
            else throw new FormatException("unknown element <" + e.Name + ">");
        }

        static Paragraph Para(XmlElement e, Story st)
        {
            var p = new Paragraph { S = st, Start = st.Len, Index = st.Ps.Count };
            st.Ps.Add(p);
            Set(e, p, "NumberStyle");
            var ns = e.GetAttribute("NumberStyle");
            if (ns != "" || p.ListFormat.ListString != "")
            {
                p.ListFormat.ListTemplate = new ListTemplate();
                if (ns != "") p.ListFormat.ListTemplate.ListLevels[1].NumberStyle = (WdListNumberStyle)Enum.Parse(typeof(WdListNumberStyle), ns);
            }
            if (e.Name == "pagebreak") st.Add('\f', p.Font);
            Inline(e, p.Font, st);
            st.Add('\r', p.Font);
            p.End = st.Len;
            return p;
        }

        static void Inline(XmlElement e, Font f, Story st)
        {
            foreach (XmlNode n in e.ChildNodes)
            {
                int s = st.Len;
                if (n is XmlCharacterData && !(n is XmlComment)) foreach (var ch in n.Value) st.Add(ch, f);
                else if (!(n is XmlElement c)) continue;
                else if (c.Name == "r" || c.Name == "m")
                {
                    var g = f.Copy();
                    Set(c, g);
                    Inline(c, g, st);
                    if (c.Name == "m") st.Maths.Add(new OMath { S = st, Start = s, End = st.Len });
                }
                else if (c.Name == "pic")
                {
                    var i = new InlineShape { S = st, Pos = s };
                    Set(c, i);
                    st.Pics.Add(i);
                    st.Add('\u0001', f);
                }
                else if (c.Name == "shape")
                {
                    var h = new Shape { S = st, Pos = s };
                    Set(c, h);
                    st.Shapes.Add(h);
                }
                else if (c.Name == "pagebreak") st.Add('\f', f);
                else throw new FormatException("unknown element <" + c.Name + ">");
            }
        }

        static Table Table(XmlElement e, Story st)
        {
            var t = new Table { S = st, Start = st.Len };
            st.Ts.Add(t);
            foreach (var tr in Els(e))
            {
                var r = new Row();
                var b = tr.GetAttribute("Borders");
                if (b == "") b = e.GetAttribute("Borders");
                r.Borders = new Borders { Style = b == "" ? WdLineStyle.wdLineStyleSingle : (WdLineStyle)Enum.Parse(typeof(WdLineStyle), b) };
                foreach (var tc in Els(tr))
                {
                    var ps = new List<object>();
                    foreach (var k in Els(tc)) Block(k, st, ps);
                    if (ps.Count == 0) ps.Add(Para(e.OwnerDocument.CreateElement("p"), st));
                    st.T[st.Len - 1] = '\a'; // the cell's end mark
                    r.Cells.Add(ps.OfType<Paragraph>().ToList());
                }
                Para(e.OwnerDocument.CreateElement("p"), st);
                st.T[st.Len - 1] = '\a'; // the row's end mark
                t.R.Add(r);
            }
            t.End = st.Len;
            return t;
        }

        /// <summary>Sets each attribute's member: a dotted name walks properties, e.g. Font.Size.</summary>
        static void Set(XmlElement e, object target, string skip = null)
        {
            foreach (XmlAttribute a in e.Attributes)
            {
                if (a.Name == skip) continue;
                var o = target;
                var ns = a.Name.Split('.');
                int k = o is Font && ns[0] == "Font" ? 1 : 0;
                for (; k < ns.Length - 1; k++) o = Prop(o, ns[k]).GetValue(o);
                var p = Prop(o, ns[k]);
                var t = p.PropertyType;
                p.SetValue(o, t.IsEnum ? Enum.Parse(t, a.Value) : Convert.ChangeType(a.Value, t, CultureInfo.InvariantCulture));
            }
        }

        static PropertyInfo Prop(object o, string name) =>
            o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new FormatException("no member " + name + " on " + o.GetType().Name);

        /// <summary>Rectangles stacked down each page from the top margin; see DESIGN.md.</summary>
        internal static List<Page> Layout(Document d)
        {
            var pages = new List<Page>();
            Page pg = null;
            PageSetup ps = null;
            int top = 0, left = 0, width = 0;
            void NewPage() { pages.Add(pg = new Page()); top = (int)ps.TopMargin; }
            void Add(WdRectangleType t, Range r, int y, int h, int x, int w) =>
                pg.Rectangles.L.Add(new Rectangle { RectangleType = t, Range = r, Top = y, Height = h, Left = x, Width = w });
            List<InlineShape> Pics(Paragraph p) => p.S.Pics.Where(i => i.Pos >= p.Start && i.Pos < p.End).ToList();
            int Height(Paragraph p)
            {
                var pics = Pics(p);
                // A text paragraph's height is the ceiling of its first character's font size
                // times 1.3, with no line wrapping; for example, 12 pt gives 16. Paragraphs with
                // pictures use the sum of the picture heights. Word, by contrast, measures text
                // that wraps into lines.
                return pics.Count > 0 ? pics.Sum(i => (int)i.Height) : (int)Math.Ceiling(p.S.F[p.Start].Size * 1.3);
            }
            void Floats(Paragraph p, int y)
            {
                foreach (var h in p.S.Shapes.Where(h => h.Pos >= p.Start && h.Pos < p.End))
                    Add(WdRectangleType.wdShapeRectangle, h.Anchor, y + (int)h.Top, (int)h.Height, left + (int)h.Left, (int)h.Width);
            }
            foreach (var s in d.Secs)
            {
                ps = s.PageSetup;
                // A new page starts only at a new-page section or a '\f' break. top keeps growing
                // past the bottom margin without starting a page, unlike Word, which moves
                // overflowing content onto the next page.
                if (pg == null || ps.SectionStart >= WdSectionStart.wdSectionNewPage) NewPage();
                left = (int)ps.LeftMargin;
                width = (int)(ps.PageWidth - ps.LeftMargin - ps.RightMargin);
                foreach (var b in s.Blocks)
                {
                    int y = top;
                    if (b is Paragraph p)
                    {
                        var pics = Pics(p);
                        if (pics.Count == 0) { Add(WdRectangleType.wdTextRectangle, p.Range, top, Height(p), left, width); top += Height(p); }
                        foreach (var i in pics) { Add(WdRectangleType.wdShapeRectangle, i.Range, top, (int)i.Height, left, (int)i.Width); top += (int)i.Height; }
                        Floats(p, y);
                        if (p.Range.Text.Contains('\f')) NewPage();
                    }
                    else if (b is Table t)
                    {
                        // Each row is as tall as its tallest cell, and a table is never split
                        // across pages, unlike Word.
                        var rows = t.R.Select(r => r.Cells.Select(c => c.Sum(Height)).DefaultIfEmpty().Max()).ToList();
                        Add(WdRectangleType.wdTextRectangle, t.Range, top, rows.Sum(), left, width);
                        for (int k = 0; k < rows.Count; y += rows[k++])
                            foreach (var p2 in t.R[k].Cells.SelectMany(c => c))
                            {
                                foreach (var i in Pics(p2)) Add(WdRectangleType.wdShapeRectangle, i.Range, y, (int)i.Height, left, (int)i.Width);
                                Floats(p2, y);
                            }
                        top += rows.Sum();
                    }
                }
            }
            return pages;
        }
    }
}
