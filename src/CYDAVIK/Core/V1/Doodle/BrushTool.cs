namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Base of the round brushes and erasers.
    /// </summary>
    public abstract class BrushTool : Tool
    {
        /// <summary>
        /// Set once a masked one-pixel line has its first pixel.
        /// </summary>
        protected bool m_line;

        public BrushTool()
        {
        }

        public BrushTool(int id, int size) : base(id, size)
        {
        }

        /// <summary>
        /// The anti-alias sample count the brush gives Drawing.NumSamples.
        /// </summary>
        public int AntiAlias { get; set; } = 1;

        protected void SwapInt(ref int lhs, ref int rhs)
        {
            int tmp = lhs;
            lhs = rhs;
            rhs = tmp;
        }
    }
}
