/*
 * Keeps one static list of item types shared by all callers, which items are appended to, read or
 * removed from by position or by type, and emptied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 아이템 매니저
public class ItemManager
{
    // 아이템 타입
    public enum ItemType
    {
        None = 0,
        SpearCounter = 24,
    }

    /// <summary>
    /// Duplicates are allowed and insertion order is kept, so removing by index shifts every later
    /// index down by one.
    /// </summary>
    private static List<ItemType> useItem = new List<ItemType>();
    public static Global.AnimalType restAnimalType;

    public static int itemCount
    {
        get
        {
            return useItem.Count;
        }
    }

    // 아이템 획득
    public static void AddItem(ItemType item)
    {
        useItem.Add(item);
    }

    // 아이템 리턴
    public static ItemType GetItem(int index)
    {
        // An out-of-range index gives None instead of throwing; for example, index 3 on a two-item
        // list returns None.
        if (useItem == null || index < 0 || index >= useItem.Count)
            return ItemType.None;

        return useItem[index];
    }

    // 아이템 삭제
    public static void RemoveItem(int index)
    {
        if (useItem == null || index < 0 || index >= useItem.Count)
            return;

        useItem.RemoveAt(index);
    }


    // 아이템 삭제
    public static void RemoveItem(ItemType itemType)
    {
        // Only the first matching entry is removed, and a type that is not in the list is ignored.
        useItem.Remove(itemType);
    }
    // 아이템 초기화
    public static void ResetItem()
    {
        useItem.Clear();
    }

    // 아이템 초기화
    public static void ClearItem()
    {
        useItem.Clear();
    }

    // 아이템 확인
    public static bool CheckItem(ItemType item)
    {
        return useItem.Contains(item);
    }
}
