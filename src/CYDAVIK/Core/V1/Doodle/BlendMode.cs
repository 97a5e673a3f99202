namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// How Layer.MergeTwoTextureByShader puts one texture over another.
    /// </summary>
    public enum BlendMode
    {
        NORMAL
    }
}
