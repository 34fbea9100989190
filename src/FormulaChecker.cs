/*
 * Reports whether a paragraph holds both a picture and a formula. It reads shape-type lists and a
 * formula pattern from GlobalVariable and OLE formula detection from
 * GlobalFunction.IsEmbedOleMathFormula.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace 格式帮
{
    static class FormulaChecker
    {
        public static int classRunMaxStep = 0;
        public static float classRunTimePercent = 10;
        /// <summary>
        /// Any CJK ideograph in the range text returns false at once. Floating shapes or inline
        /// pictures set isPicture, and an embedded OLE formula or a match of patternFormula on the
        /// text argument sets isFormula. The result is true only when both flags are set.
        /// </summary>
        public static bool IsPictureFormula(Paragraph p,string text)
        {
            string patternword = @"[\u4e00-\u9fa5]+";
            if (Regex.Match(p.Range.Text, patternword).Success) return false;
            bool isPicture = false;
            bool isFormula = false;
            foreach (Microsoft.Office.Interop.Word.Shape shape in p.Range.ShapeRange)
            {
                if (GlobalVariable.msoShapeTypes.Contains(shape.Type))
                {
                    isPicture = true;
                    break;
                }
            }
            foreach (InlineShape inlineShape in p.Range.InlineShapes)
            {
                if (GlobalVariable.inlineShapePicType.Contains(inlineShape.Type)) isPicture = true;
                if (GlobalFunction.IsEmbedOleMathFormula(inlineShape)) isFormula = true;
            }
            if (Regex.IsMatch(text, GlobalVariable.patternFormula)) isFormula = true;
            return isPicture && isFormula;
        }
    }
}
