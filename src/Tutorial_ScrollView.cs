using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory list: one Tutorial_Button per held item, the selected (target) button, and the
/// item explanation.
/// </summary>
public class Tutorial_ScrollView : MonoBehaviour
{
    public GameObject ButtonPrefab;   // Tutorial_Button이 붙은 버튼
    public Transform ItemList;        // 버튼들이 들어갈 곳

    public Tutorial_Button TargetButton;

    private List<Tutorial_Button> buttons = new List<Tutorial_Button>();
    private ItemInfo explainedInfo;   // ButtonClicked로 설명중인 아이템

    public void AddItemButton(GameObject item)
    {
        GameObject buttonObj = Instantiate(ButtonPrefab, ItemList) as GameObject;
        Tutorial_Button button = buttonObj.GetComponent<Tutorial_Button>();
        ItemInfo info = item.GetComponent<ItemInfo>();

        button.SetName(item.name);
        button.SetImage(info.itemImage);
        button.MyItemInfo = info;
        button.ScrollView = this;

        buttons.Add(button);
    }

    public void RemoveItemButton(GameObject item)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].MyItemInfo.gameObject == item)
            {
                Destroy(buttons[i].gameObject);
                buttons.RemoveAt(i);
                return;
            }
        }
    }

    public void SetOnTargetItem(Tutorial_Button button)
    {
        TargetButton = button;
        ObjectManager.GetInstance.TargetItem = button.MyItemInfo.gameObject;
    }

    public void SetOffTargetItem()
    {
        TargetButton = null;
        ObjectManager.GetInstance.TargetItem = null;
    }

    /// <summary>
    /// A tap on the selected button: explains its item.
    /// </summary>
    public void ButtonClicked(ItemInfo info)
    {
        explainedInfo = info;
        MyDialogueManger.GetInstance.nowInfo = info;
        ObjectManager.GetInstance.ItemImageOn(info);
        MyDialogueManger.GetInstance.ItemExplain();
    }

    /// <summary>
    /// Ends the explanation ButtonClicked opened; an image shown since then (a new or mixed item's)
    /// stays up.
    /// </summary>
    public void ItemExplainOff()
    {
        ObjectManager objects = ObjectManager.GetInstance;
        if (explainedInfo != null && objects.ItemUIImage.sprite == explainedInfo.itemImage)
        {
            objects.ItemImageOff();
        }
        explainedInfo = null;
    }

    /// <summary>
    /// Rebuilds the buttons from ObjectManager.HaveItems.
    /// </summary>
    public void ItemListGen()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            Destroy(buttons[i].gameObject);
        }
        buttons.Clear();

        List<GameObject> haveItems = ObjectManager.GetInstance.HaveItems;
        for (int i = 0; i < haveItems.Count; i++)
        {
            AddItemButton(haveItems[i]);
        }
    }
}
