/*
 * Sets an Image's sprite from a whole texture with a centered pivot, and gives "android" as the
 * platform name for activity requests.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.DalneTia.Activities.V1
{
    public static class Extensions
    {
        public static void SetTexture(this Image image, Texture2D texture)
        {
            Rect rect = new Rect(0, 0, texture.width, texture.height);
            Sprite sprite = Sprite.Create(texture, rect, Vector2.one * 0.5f);
            image.sprite = sprite;
        }
    }

    public static class PlatformHelper
    {
        public static string PlatformName
        {
            get { return "android"; }
        }
    }
}
