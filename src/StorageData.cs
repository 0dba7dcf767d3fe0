/*
 * Named, typed accessors over ParkourDataTool for all saved game state: currencies, owned and worn
 * outfits, first-time flags, the chosen age, counters and analytics markers. Scalar properties
 * read and write straight through, so each set is persisted at once. The three lists are loaded
 * once into static fields and changed in place. BuyCloth and the SetCollection methods add an item
 * only when it is absent, then save the whole list back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class StorageData
{
    /// <summary>
    /// 金币
    /// </summary>
    public static int Coin
    {
        get
        {
            return ParkourDataTool.GetInt("Coin", 0);
        }

        set
        {
            ParkourDataTool.SetInt("Coin", value);
        }
    }

    /// <summary>
    /// 钻石
    /// </summary>
    public static int Diamond
    {
        get
        {
            // With no saved value, the player starts with 10 diamonds; coins start at 0.
            return ParkourDataTool.GetInt("Diamond", 10);
        }

        set
        {
            ParkourDataTool.SetInt("Diamond", value);
        }
    }

    private static List<string> clothList;
    /// <summary>
    /// 已经拥有的服装列表
    /// </summary>
    public static List<string> ClothList
    {
        get
        {
            if (clothList == null)
            {
                // The fallback list is returned but not stored, so it exists only in memory until
                // BuyCloth saves it.
                clothList = (List<string>)ParkourDataTool.GetObject("ClothList", new List<string>());
            }
            return clothList;
        }
    }

    /// <summary>
    /// 购买服装
    /// </summary>
    /// <param name="cloth"></param>
    public static void BuyCloth(string cloth)
    {
        // Reading ClothList first ensures clothList is loaded before the next line uses the field
        // directly.
        if (!ClothList.Contains(cloth))
        {
            clothList.Add(cloth);
        }
        // This saves even when the name was already owned, rewriting the whole store.
        ParkourDataTool.SetObject("ClothList", clothList);
    }

    /// <summary>
    /// 当前身上穿着的服装，为空的话就是没有回合
    /// </summary>
    public static string CurrentCloth
    {
        get
        {
            // An empty name means no outfit is worn; ClothUIItem compares against this for its
            // null entry.
            return ParkourDataTool.GetString("CurrentCloth", string.Empty);
        }

        set
        {
            ParkourDataTool.SetString("CurrentCloth", value);
        }
    }

    /// <summary>
    /// 是否玩过了新手引导
    /// </summary>
    public static bool HaveGuideBefore
    {
        get
        {
            return ParkourDataTool.GetBool("HaveGuideBefore", false);
        }

        set
        {
            ParkourDataTool.SetBool("HaveGuideBefore", value);
        }
    }

    /// <summary>
    /// 用户的年龄
    /// </summary>
    public static int PlayerAge
    {
        get
        {
            // 0 is the default when no age was chosen; ChooseAgeUI writes the picked age here.
            return ParkourDataTool.GetInt("PlayerAge", 0);
        }

        set
        {
            ParkourDataTool.SetInt("PlayerAge", value);
        }
    }

    /// <summary>
    /// 是否购买过装备，如果装备了装备，完成一局游戏之前用户改变年龄，不会改变现有装备，再次进入装备UI的时候回显示已有装备
    /// </summary>
    public static bool HaveBuyCloth
    {
        get
        {
            return ParkourDataTool.GetBool("HaveBuyCloth", false);
        }

        set
        {
            ParkourDataTool.SetBool("HaveBuyCloth", value);
        }
    }

    /// <summary>
    /// 进入换装界面的次数
    /// </summary>
    public static int EnterClothUICount
    {
        get
        {
            return ParkourDataTool.GetInt("EnterClothUICount", 0);
        }

        set
        {
            // The value is capped at 999999, so repeated increments cannot overflow int.
            if(value>999999)
            {
                value = 999999;
            }
            ParkourDataTool.SetInt("EnterClothUICount", value);
        }
    }

    /// <summary>
    /// 复活次数
    /// </summary>
    public static int ResurrectionTime
    {
        get
        {
            return ParkourDataTool.GetInt("ResurrectionTime", 0);
        }

        set
        {
            // Same cap as EnterClothUICount.
            if(value>999999)
            {
                value = 999999;
            }
            ParkourDataTool.SetInt("ResurrectionTime", value);
        }
    }

    /// <summary>
    /// 是否拥有过第一印象的装备界面第一个礼物
    /// </summary>
    public static bool HaveShowHat
    {
        get
        {
            return ParkourDataTool.GetBool("HaveShowHat", false);
        }

        set
        {
            ParkourDataTool.SetBool("HaveShowHat", value);
        }
    }

    private static List<string> collectionCoinData;
    /// <summary>
    /// 统计的金币的数据
    /// </summary>
    public static List<string> CollectionCoinData
    {
        get
        {
            if (collectionCoinData == null)
            {
                collectionCoinData = (List<string>)ParkourDataTool.GetObject("CollectionCoinData", new List<string>());
            }
            return collectionCoinData;
        }
    }

    /// <summary>
    /// 存储统计的金币数据，分年龄对应的金币数据
    /// </summary>
    /// <param name="data"></param>
    public static void SetCollectionCoinData(string data)
    {
        // Reading CollectionCoinData first loads the list, so the field is non-null when Add runs.
        if (!CollectionCoinData.Contains(data))
        {
            collectionCoinData.Add(data);
        }
        ParkourDataTool.SetObject("CollectionCoinData", collectionCoinData);
    }

    private static List<string> collectionScoreData;
    /// <summary>
    /// 统计的分数的数据
    /// </summary>
    public static List<string> CollectionScoreData
    {
        get
        {
            if (collectionScoreData == null)
            {
                collectionScoreData = (List<string>)ParkourDataTool.GetObject("CollectionScoreData", new List<string>());
            }
            return collectionScoreData;
        }
    }

    /// <summary>
    /// 存储统计的分数数据，分年龄对应的分数的数据
    /// </summary>
    /// <param name="data"></param>
    public static void SetCollectionScoreData(string data)
    {
        // As with the coin markers, going through the property ensures the list is loaded before
        // the field is used.
        if (!CollectionScoreData.Contains(data))
        {
            collectionScoreData.Add(data);
        }
        // Every call saves the full list, and SetObject first test-serializes it against
        // StorageBinder; a List<string> passes.
        ParkourDataTool.SetObject("CollectionScoreData", collectionScoreData);
    }
}
