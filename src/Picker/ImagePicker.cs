/*
 * A picker whose items each display a sprite taken from an ImageList.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
	[AddComponentMenu("UI/Picker/ImagePicker", 1031)]
    public class ImagePicker : Picker<PickerItem, Sprite, ImageList>
    {
        protected override void SetParameter(PickerItem item, Sprite param)
        {
            Image img = item.GetComponent<Image>();
            // An item without an Image gets one added, so any item can take a sprite.
            if (img == null)
            {
                img = item.gameObject.AddComponent<Image>();
            }
            img.sprite = param;
        }
    }
}
