/*
 * Builds picker wheels in code the way their scenes lay them out and checks the text and sprites
 * they show. One kind fills its content with one PickerItem per entry; the massive kind gets a
 * hidden template cell, an item count and three cells that it reuses. The tests scroll or drag the
 * wheels, run a frame so the pickers lay out, and then read the content's active children. The
 * date updaters are checked against the selected items and the manager's language.
 */
using System.Linq;
using Picker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class PickerTests : HostTest
{
    static RectTransform AddContent(ScrollRect scrollRect)
    {
        GameObject content = new GameObject("Content", typeof(RectTransform));
        // The content is parented without keeping world position and set as the scroll rect's
        // content, so Item and GetComponentsInChildren search under it.
        content.transform.SetParent(scrollRect.transform, false);
        scrollRect.content = (RectTransform)content.transform;
        return scrollRect.content;
    }

    // The scene's wheel: one item per name, named as it shows.
    static void Fill(PickerScrollRect picker, params string[] names)
    {
        RectTransform content = AddContent(picker);
        foreach (string name in names)
        {
            // The item's name is the label the date text uses, so "3" selected in the month wheel
            // reads as month 3.
            new GameObject(name, typeof(RectTransform), typeof(PickerItem)).transform.SetParent(content, false);
        }
    }

    static PickerItem Item(PickerScrollRect picker, string name)
    {
        return picker.content.Find(name).GetComponent<PickerItem>();
    }

    // The scene's massive wheel: a hidden template cell under it, made of the given components.
    static MassivePickerScrollRect Setup(MassivePickerScrollRect column, int itemCount, params System.Type[] cell)
    {
        AddContent(column);
        GameObject template = new GameObject("Cell", cell);
        // The template is inactive and sits beside the content, so it is never counted as a shown
        // cell.
        template.SetActive(false);
        template.transform.SetParent(column.transform, false);
        column.itemSource = template.GetComponent<MassivePickerItem>();
        column.itemCount = itemCount;
        // Three cells show the selected row and its neighbours; a neighbour outside 0 to
        // itemCount-1 shows nothing.
        column.cellCount = 3;
        return column;
    }

    static MassivePickerScrollRect Column(Transform parent, int itemCount, params System.Type[] cell)
    {
        GameObject column = new GameObject("Column", typeof(RectTransform));
        column.transform.SetParent(parent, false);
        return Setup(column.AddComponent<MassivePickerScrollRect>(), itemCount, cell);
    }

    static Sprite NewSprite()
    {
        // A blank 4 by 4 texture is enough, because the tests compare sprite references, not
        // pixels.
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    [Fact]
    public void DateTextFollowsTheSelectedItemsAndTheLanguage()
    {
        PickerTestManager manager = Host.Place<PickerTestManager>();
        DateUpdater date = Host.Place<DateUpdater>();
        Fill(date.MonthPicker, "1", "2", "3", "4");
        Fill(date.YearPicker, "2019", "2020");
        date.MonthPicker.ScrollTo(Item(date.MonthPicker, "3"));
        date.YearPicker.ScrollTo(Item(date.YearPicker, "2020"));
        date.OnPickerChanged();
        // Month 3 and year 2020 give "3 2020" in English and "2020年3月" once the manager is set to
        // zh_CN.
        Assert.Equal("3 2020", date.DateText.text);
        manager.currentLanguage = PickerTestManager.Language.zh_CN;
        date.OnPickerChanged();
        Assert.Equal("2020年3月", date.DateText.text);

        DateUpdater empty = Host.Place<DateUpdater>();
        Fill(empty.MonthPicker, "3");
        AddContent(empty.YearPicker);
        empty.DateText.text = "before";
        // The year wheel has no items, so the update leaves the earlier text unchanged.
        empty.OnPickerChanged();
        Assert.Equal("before", empty.DateText.text);

        MassiveDateUpdater massive = Host.Place<MassiveDateUpdater>();
        Setup(massive.MonthPicker, 12, typeof(RectTransform), typeof(Text), typeof(MonthItemSource));
        Fill(massive.YearPicker, "2019", "2020");
        massive.YearPicker.ScrollTo(Item(massive.YearPicker, "2020"));
        Player.Frame();
        // ScrollTo takes a zero-based row, so row 3 is month 4, giving "2020年4月" while the manager
        // is still zh_CN.
        massive.MonthPicker.ScrollTo(3);
        massive.OnPickerChanged();
        Assert.Equal("2020年4月", massive.DateText.text);
        // Toggling from zh_CN goes back to English, so the same selection reads "4 2020".
        manager.ToggleLanguage();
        massive.OnPickerChanged();
        Assert.Equal("4 2020", massive.DateText.text);
    }

    [Fact]
    public void LanguageToggleReordersTheWheels()
    {
        Host.Place<PickerTestManager>();
        DontClickTheButton button = Host.Place<DontClickTheButton>();
        DateUpdater date = Host.Place<DateUpdater>();
        MassiveDateUpdater massive = Host.Place<MassiveDateUpdater>();
        date.HandleSC_LanguageToggled();
        massive.HandleSC_LanguageToggled();
        // Month first and year at index 2 is the default order; after the button's click, the same
        // handlers put the year first.
        Assert.Equal(0, date.MonthPicker.transform.GetSiblingIndex());
        Assert.Equal(2, date.YearPicker.transform.GetSiblingIndex());
        Assert.Equal(0, massive.MonthPicker.transform.GetSiblingIndex());
        button.Click();
        date.HandleSC_LanguageToggled();
        massive.HandleSC_LanguageToggled();
        Assert.Equal(0, date.YearPicker.transform.GetSiblingIndex());
        Assert.Equal(2, date.MonthPicker.transform.GetSiblingIndex());
        Assert.Equal(0, massive.YearPicker.transform.GetSiblingIndex());
    }

    [Fact]
    public void MonthCellsShowTheMonthOfTheirRow()
    {
        MassivePickerScrollRect column = Column(null, 12, typeof(RectTransform), typeof(Text), typeof(MonthItemSource));
        Player.Frame();
        // Only two texts are found before any scroll: row 0 and the row below it; the cell above
        // row 0 has no row and yields no active Text.
        Assert.Equal(new[] { "January", "February" }, column.content.GetComponentsInChildren<Text>().Select(t => t.text));

        // One drag carries the whole delta. Its end selects row 7, so the three cells show rows 6,
        // 7 and 8.
        PointerEventData drag = new PointerEventData(EventSystem.current) { delta = new Vector2(0, 714) };
        ExecuteEvents.Execute(column.gameObject, drag, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(column.gameObject, drag, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(column.gameObject, drag, ExecuteEvents.endDragHandler);
        Assert.Equal(7, column.GetSelectedItemIndex());
        Assert.Equal(new[] { "July", "August", "September" }, column.content.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void ImagePickerShowsEachSpriteOnItsItem()
    {
        GameObject root = new GameObject("ImagePicker", typeof(RectTransform));
        PickerScrollRect column = new GameObject("Column", typeof(RectTransform)).AddComponent<PickerScrollRect>();
        column.transform.SetParent(root.transform, false);
        AddContent(column);
        GameObject template = new GameObject("Item", typeof(RectTransform), typeof(PickerItem));
        template.SetActive(false);
        template.transform.SetParent(root.transform, false);
        ImagePicker picker = root.AddComponent<ImagePicker>();
        // The inactive template is copied once per sprite into the column's content.
        picker.itemSource = template.GetComponent<PickerItem>();
        ImageList sprites = new ImageList();
        sprites.items.AddRange(new[] { NewSprite(), NewSprite() });
        picker.columns = new[] { sprites };
        Player.Frame();
        // The items' images must hold the list's sprites in order, compared by reference.
        Assert.Equal(sprites.items, column.content.GetComponentsInChildren<Image>().Select(i => i.sprite));
    }

    [Fact]
    public void MassiveImageCellsShowTheSpritesOfTheirColumn()
    {
        GameObject root = new GameObject("MassiveImagePicker", typeof(RectTransform));
        Column(root.transform, 0, typeof(RectTransform), typeof(Image), typeof(MassiveImagePickerItem));
        // The count given here is 0; the assertions rely on the picker's lists, matched to columns
        // by order, so the second column shows the second list.
        MassivePickerScrollRect second = Column(root.transform, 0, typeof(RectTransform), typeof(Image), typeof(MassiveImagePickerItem));
        MassiveImagePicker picker = root.AddComponent<MassiveImagePicker>();
        ImageList first = new ImageList(), sprites = new ImageList();
        first.items.Add(NewSprite());
        sprites.items.AddRange(new[] { NewSprite(), NewSprite(), NewSprite(), NewSprite() });
        picker.columns = new[] { first, sprites };
        Player.Frame();
        // With row 0 selected, only rows 0 and 1 have cells to show; after ScrollTo(2), rows 1, 2
        // and 3 show.
        Assert.Equal(sprites.items.Take(2), second.content.GetComponentsInChildren<Image>().Select(i => i.sprite));
        second.ScrollTo(2);
        Assert.Equal(sprites.items.Skip(1).Take(3), second.content.GetComponentsInChildren<Image>().Select(i => i.sprite));
    }
}
