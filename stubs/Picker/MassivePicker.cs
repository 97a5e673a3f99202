// Stand-in for the picker UI asset's MassivePicker, MassivePickerScrollRect, MassivePickerItem and MassivePickerLayoutGroup: wheels of many items shown through a few cells.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Picker
{
    // A cell of a massive wheel; the wheel tells it which item to show.
    public abstract partial class MassivePickerItem : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public abstract void SetItemContents(MassivePickerScrollRect scrollRect, int itemIndex);
    }

    // A vertical wheel of itemCount rows, one itemHeight apart, whose selected row is the one the content is scrolled to.
    // Only cellCount cells, cloned from itemSource, stand on the rows around the middle and are refilled as it scrolls.
    public partial class MassivePickerScrollRect : ScrollRect
    {
        public MassivePickerItem itemSource;
        public int itemCount;
        public int cellCount = 5;
        public float itemHeight = 100f;

        readonly List<MassivePickerItem> m_cells = new List<MassivePickerItem>();

        // -1 while the wheel has no items.
        public int GetSelectedItemIndex()
        {
            if (itemCount == 0)
            {
                return -1;
            }
            return Mathf.Clamp(Mathf.RoundToInt(content.anchoredPosition.y / itemHeight), 0, itemCount - 1);
        }

        public void ScrollTo(int itemIndex)
        {
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, itemIndex * itemHeight);
            onValueChanged.Invoke(content.anchoredPosition);
            UpdateCells();
        }

        protected override void Start()
        {
            UpdateCells();
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            UpdateCells();
        }

        // Letting go settles the nearest row in the middle.
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            if (itemCount > 0)
            {
                ScrollTo(GetSelectedItemIndex());
            }
        }

        // A cell whose row is past either end is hidden.
        internal void UpdateCells()
        {
            while (m_cells.Count < cellCount)
            {
                m_cells.Add(Instantiate(itemSource, content));
            }
            int first = Mathf.RoundToInt(content.anchoredPosition.y / itemHeight) - cellCount / 2;
            for (int k = 0; k < m_cells.Count; k++)
            {
                int index = first + k;
                bool shown = index >= 0 && index < itemCount;
                m_cells[k].gameObject.SetActive(shown);
                if (shown)
                {
                    m_cells[k].transform.localPosition = new Vector3(0f, -index * itemHeight, 0f);
                    m_cells[k].SetItemContents(this, index);
                }
            }
        }
    }

    // Column i is the i-th MassivePickerScrollRect under the picker and has one row per value of columns[i].
    public partial class MassivePicker<TItem, TParam, TList> : UIBehaviour where TItem : MassivePickerItem where TList : ItemList<TParam>
    {
        public TList[] columns = new TList[0];

        MassivePickerScrollRect[] GetScrollRects()
        {
            return GetComponentsInChildren<MassivePickerScrollRect>(true);
        }

        protected override void Start()
        {
            MassivePickerScrollRect[] scrollRects = GetScrollRects();
            for (int c = 0; c < columns.Length && c < scrollRects.Length; c++)
            {
                scrollRects[c].itemCount = columns[c].items.Count;
                scrollRects[c].UpdateCells();
            }
        }

        // -1 for a scroll rect that is not one of the picker's columns.
        public int GetColumnIndex(MassivePickerScrollRect scrollRect)
        {
            return Array.IndexOf(GetScrollRects(), scrollRect);
        }

        public TParam GetItemParam(int column, int itemIndex)
        {
            return columns[column].items[itemIndex];
        }
    }

    // The layout of a massive wheel's content; the scroll rect itself puts each cell on its row.
    public partial class MassivePickerLayoutGroup : UIBehaviour
    {
    }
}
