/*
 * Asset listing cloth names with prices; GetClothPrice returns the price of the first entry whose
 * name matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClothConfigData : ScriptableObject
{
    public List<ClothItem> ClothList;


    public int GetClothPrice(string clothName)
    {
        return ClothList.Find((x) => { return x.ClothName == clothName; }).ClothPrice;
    }

    [Serializable]
    public class ClothItem
    {
        public string ClothName;
        public int ClothPrice;
    }
}
