using UnityEngine;

/// <summary>
/// On each item prefab (Resources/Prefab/name). The recipe reads: mixed with mixWith, gives
/// mixResult.
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public Sprite itemImage;   // 아이템 메뉴와 획득 창에 보일 이미지
    public string itemTag;

    public ItemInfo mixWith;
    public ItemInfo mixResult;

    /// <summary>
    /// With this item's partner, hands the result to ObjectManager.MixItemAdd and returns false;
    /// returns true when this item has no recipe with other.
    /// </summary>
    public bool Mix(ItemInfo other)
    {
        if (other == mixWith)
        {
            ObjectManager.GetInstance.MixItemAdd(mixResult);
            return false;
        }
        return true;
    }
}
