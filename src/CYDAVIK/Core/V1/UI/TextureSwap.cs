/*
 * One frame after Start, walks this object and all of its descendants. Each Image whose sprite has
 * a texture gets a new sprite built from a texture looked up by that texture's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace CYDAVIK.Core.V1.UI
{
    public class TextureSwap : MonoBehaviour
    {
        private AssetBundle bundle;

        private IEnumerator Start()
        {
            // Yielding null makes the sweep run one frame later.
            yield return null;
            TextureSweep(transform);
        }

        private void TextureSweep(Transform t)
        {
            Image i = t.GetComponent<Image>();
            if (i != null && i.sprite != null)
            {
                Texture2D replace = LoadTexture(i.sprite.texture.name);
                if (replace != null)
                {
                    // The new sprite covers the whole replacement texture with a centred pivot. It
                    // does not copy the old sprite's rect or pivot.
                    i.sprite = Sprite.Create(replace, new Rect(0, 0, replace.width, replace.height),
                        new Vector2(0.5f, 0.5f));
                }


            }

            // Goes depth-first through every child, inactive children included.
            foreach (Transform child in t)
            {
                TextureSweep(child);
            }
        }

        private Texture2D LoadTexture(string n)
        {
            return null;
        }
    }
}
