/*
 * Holds one rectangle of a document: its type, its Range and its top, plus a height and a picture
 * number. The first constructor leaves height at 0; the second also sets it. Only PicNum can
 * change after construction.
 */
using Microsoft.Office.Interop.Word;
namespace 格式帮
{
    public class SingleRectangle
    {
        /// <summary>
        /// 矩形块的属性，用来分图片-框线等
        /// </summary>
        private SingleRectangleType type;
        /// <summary>
        /// 矩形块的范围
        /// </summary>
        private Range range;
        /// <summary>
        /// 矩形块的顶部高度
        /// </summary>
        private int top;
        /// <summary>
        /// 矩形块的高度
        /// </summary>
        private int height;

        /// <summary>
        /// Stays 0 until it is set through PicNum.
        /// </summary>
        private int picnum;



        /// <summary>
        /// 构造函数，需要一个属性和一个矩形范围
        /// </summary>
        /// <param name="type"></param>
        /// <param name="range"></param>
        public SingleRectangle(SingleRectangleType type, Range range, int top)
        {
            // Height stays 0 with this constructor, so callers that need Height must use the
            // four-argument one.
            this.type = type;
            this.range = range;
            this.top = top;
        }
        /// <summary>
        /// 多个参数的构造函数，顶端高度和矩阵高度，用来计算标题用的
        /// </summary>
        /// <param name="type"></param>
        /// <param name="range"></param>
        public SingleRectangle(SingleRectangleType type, Range range,int top,int height)
        {
            this.type = type;
            this.range = range;
            this.top = top;
            this.height = height;
        }

        public SingleRectangleType Type
        {
            get { return type; }
        }
        public Range Range
        {
            get { return range; }
        }
        public int Top
        {
            get { return top; }
        }
        /// <summary>
        /// The only property with a setter, so callers can number pictures after a rectangle is
        /// built.
        /// </summary>
        public int PicNum
        {
            get { return picnum; }
            set { picnum = value; }
        }
        public int Height
        {
            get { return height; }
        }
    }
}
