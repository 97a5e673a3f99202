/*
 * Massive picker variant whose item parameters are sprites from an ImageList.
 */
using UnityEngine;
using Picker;

namespace Picker
{
    [AddComponentMenu("UI/Picker/MassiveImagePicker", 1033)]
    public class MassiveImagePicker : MassivePicker<MassivePickerItem, Sprite, ImageList>
    {
    }
}
