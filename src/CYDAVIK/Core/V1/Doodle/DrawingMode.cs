namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// The drawing modes the art toolbox offers its tools.
    /// </summary>
    public enum DrawingMode
    {
        NORMAL,
        ZERO,
        PERSIST
    }
}
