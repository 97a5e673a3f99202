/*
 * A serializable list of sprites for the image pickers to use.
 */
using UnityEngine;
using Picker;

namespace Picker
{
    [System.Serializable]
    public class ImageList : ItemList<Sprite>
    {

    }
}
