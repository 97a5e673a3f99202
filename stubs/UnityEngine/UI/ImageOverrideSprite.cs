// Stand-in for Unity's Image.overrideSprite: the sprite shown instead of sprite while it is set.
namespace UnityEngine.UI
{
    public partial class Image
    {
        Sprite m_overrideSprite;

        public Sprite overrideSprite
        {
            get { return m_overrideSprite != null ? m_overrideSprite : sprite; }
            set { m_overrideSprite = value; }
        }
    }
}
