namespace CYDAVIK.Art.V1.Dots
{
    /// <summary>
    /// The dots activity's game-over message.
    /// </summary>
    public class GameOverModal : CYDAVIK.Core.V1.UI.Modal
    {
    }
}
