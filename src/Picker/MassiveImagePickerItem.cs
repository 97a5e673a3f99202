/*
 * Sets a massive picker item's Image to the sprite its picker holds for this column and item
 * index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Picker
{
    public class MassiveImagePickerItem : MassivePickerItem
    {
        private MassiveImagePicker m_Parent;
        private int m_ColumnIndex = -1;

        private Image m_Image;

        public override void SetItemContents(MassivePickerScrollRect scrollRect, int itemIndex)
        {
            // The parent picker, column index and Image are each looked up on the first call that
            // needs them and then cached. A failed lookup returns early and is tried again on the
            // next call.
            if(m_Parent == null)
            {
                m_Parent = scrollRect.GetComponentInParent<MassiveImagePicker>();
                if(m_Parent == null)
                {
                    return;
                }
            }

            if(m_ColumnIndex < 0)
            {
                m_ColumnIndex =  m_Parent.GetColumnIndex(scrollRect);
                if(m_ColumnIndex < 0)
                {
                    return;
                }
            }
            if(m_Image == null)
            {
                m_Image = GetComponent<Image>();
                if(m_Image == null)
                {
                    return;
                }
            }
            // The sprite comes from the parent by column and item index.
            Sprite param = m_Parent.GetItemParam(m_ColumnIndex, itemIndex);
            m_Image.sprite = param;
        }
    }
}
