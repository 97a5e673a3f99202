// Stand-in for the picker UI asset's Picker, PickerScrollRect, PickerItem and ItemList: wheels of items, the one scrolled to the middle being selected.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Picker
{
    // The values of one column.
    [Serializable]
    public partial class ItemList<T>
    {
        public List<T> items = new List<T>();
    }

    public partial class PickerItem : MonoBehaviour
    {
    }

    // A vertical wheel: the content's active PickerItems stand one row below another, and the row the content is scrolled to is selected.
    public partial class PickerScrollRect : ScrollRect
    {
        public float itemHeight = 100f;

        List<PickerItem> GetItems()
        {
            List<PickerItem> items = new List<PickerItem>();
            foreach (Transform child in content)
            {
                PickerItem item = child.GetComponent<PickerItem>();
                if (item != null && child.gameObject.activeSelf)
                {
                    child.localPosition = new Vector3(0f, -items.Count * itemHeight, 0f);
                    items.Add(item);
                }
            }
            return items;
        }

        // Null while the wheel has no items.
        public PickerItem GetSelectedPickerItem()
        {
            List<PickerItem> items = GetItems();
            if (items.Count == 0)
            {
                return null;
            }
            return items[Mathf.Clamp(Mathf.RoundToInt(content.anchoredPosition.y / itemHeight), 0, items.Count - 1)];
        }

        public void ScrollTo(PickerItem item)
        {
            int index = GetItems().IndexOf(item);
            if (index >= 0)
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, index * itemHeight);
                onValueChanged.Invoke(content.anchoredPosition);
            }
        }

        // Letting go settles the nearest item in the middle.
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            PickerItem item = GetSelectedPickerItem();
            if (item != null)
            {
                ScrollTo(item);
            }
        }
    }

    // Column i is the i-th PickerScrollRect under the picker; at start it gets one item per value of columns[i], cloned from itemSource.
    public abstract partial class Picker<TItem, TParam, TList> : UIBehaviour where TItem : PickerItem where TList : ItemList<TParam>
    {
        public TItem itemSource;
        public TList[] columns = new TList[0];

        protected override void Start()
        {
            PickerScrollRect[] scrollRects = GetComponentsInChildren<PickerScrollRect>(true);
            for (int c = 0; c < columns.Length && c < scrollRects.Length; c++)
            {
                foreach (TParam param in columns[c].items)
                {
                    TItem item = Instantiate(itemSource, scrollRects[c].content);
                    item.gameObject.SetActive(true);
                    SetParameter(item, param);
                }
            }
        }

        // Shows the value on its item.
        protected abstract void SetParameter(TItem item, TParam param);
    }
}
