/*
 * Sends analytics events through AnalyticsUtility, mapping each readable event name to its short
 * code through dataConfig. The Send methods add age grouping from ParentCenterData.BabyAge: 0 goes
 * to the unfilled bucket, 6 to the six-and-over bucket, and any other value n to the bucket named
 * n+1. Score and coin totals are first sorted into ranges. Each age-and-range pair is reported
 * only once, because reported pairs are saved in StorageData and checked before sending.
 */
using Talmenix.ParentCenter.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Talmenix.Framework.Extension;
using Talmenix.ParentCenter;

public class DataCollection : MonoBehaviour
{
    /// <summary>
    /// EventCount indexes this dictionary directly, so names must match exactly. A name not listed
    /// here, including one built from an age outside those listed, throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<string, string> dataConfig = new Dictionary<string, string>
    {
        {"2周岁跑步获得分数明细","pb001" },
        { "3周岁跑步获得分数明细","pb002"},
        { "4周岁跑步获得分数明细","pb003"},
        { "5周岁跑步获得分数明细","pb004"},
        { "6周岁跑步获得分数明细","pb005"},
        { "6周岁以上跑步获得分数明细","pb006"},
        { "未填写年龄的跑步获得分数明细","pb007"},
        { "2周岁跑步获得金币明细","pb008"},
        { "3周岁跑步获得金币明细","pb009"},
        { "4周岁跑步获得金币明细","pb010"},
        { "5周岁跑步获得金币明细","pb011"},
        { "6周岁跑步获得金币明细","pb012"},
        { "6周岁以上跑步获得金币明细","pb013"},
        { "未填写年龄的跑步获得金币明细","pb014"},
        { "懂得购买生命-首次购买","pb015"},
        { "2周岁换装-道具购买明细","pb016"},
        { "3周岁换装-道具购买明细","pb017"},
        { "4周岁换装-道具购买明细","pb018"},
        { "5周岁换装-道具购买明细","pb019"},
        { "6周岁换装-道具购买明细","pb020"},
        { "6周岁以上换装-道具购买明细","pb021"},
        { "未填写年龄换装-道具购买明细","pb022"},
        { "换装-首次购买成功","pb023"},
        { "换装-首次进入换装页面","pb024"},
        { "换装-累计进入3次","pb025"},
        { "续命-累计续命2次","pb026"},
        { "开场年龄","pb027"},
    };

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 打点，带参数
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label"></param>
    public static void EventCount(string eventId, string label)
    {
        AnalyticsUtility.Event(dataConfig[eventId], label, false);
    }

    /// <summary>
    /// 打点，不带参数 
    /// </summary>
    /// <param name="eventId"></param>
    public static void EventCount(string eventId)
    {
        AnalyticsUtility.Event(dataConfig[eventId], false);
    }

    /// <summary>
    /// 记录每种分数的次数
    /// </summary>
    /// <param name="score"></param>
    public static void SendScoreData(int score)
    {
        // Each range includes its upper bound: 100 reports 0-100 and 101 reports 100-300.
        // Negatives fall in 0-100, and anything above 8000 in 8000+.
        string scoreData = "0-100";
        if (score <= 100)
            scoreData = "0-100";
        else if (score <= 300)
            scoreData = "100-300";
        else if (score <= 500)
            scoreData = "300-500";
        else if (score <= 700)
            scoreData = "500-700";
        else if (score <= 1000)
            scoreData = "700-1000";
        else if (score <= 1500)
            scoreData = "1000-1500";
        else if (score <= 2000)
            scoreData = "1500-2000";
        else if (score <= 3000)
            scoreData = "2000-3000";
        else if (score <= 4000)
            scoreData = "3000-4000";
        else if (score <= 5000)
            scoreData = "4000-5000";
        else if (score <= 8000)
            scoreData = "5000-8000";
        else
            scoreData = "8000+";

        // Example: BabyAge 3 and score 250 build the marker 4周岁100-300. If that marker is not
        // stored yet, the event for 4周岁跑步获得分数明细 is sent with label 100-300 and the marker is
        // saved, so later matching runs send nothing.
        if (ParentCenterData.BabyAge == 0)
        {
            if (!StorageData.CollectionScoreData.Contains("未填写年龄" + scoreData))
            {
                EventCount("未填写年龄的跑步获得分数明细", scoreData);
                StorageData.SetCollectionScoreData("未填写年龄" + scoreData);
            }
        }
        else if (ParentCenterData.BabyAge == 6)
        {
            if (!StorageData.CollectionScoreData.Contains("6周岁以上" + scoreData))
            {
                EventCount("6周岁以上跑步获得分数明细", scoreData);
                StorageData.SetCollectionScoreData("6周岁以上" + scoreData);
            }
        }
        else
        {
            if (!StorageData.CollectionScoreData.Contains((ParentCenterData.BabyAge + 1).ToString() + "周岁" + scoreData))
            {
                EventCount((ParentCenterData.BabyAge + 1) + "周岁跑步获得分数明细", scoreData);
                StorageData.SetCollectionScoreData((ParentCenterData.BabyAge + 1) + "周岁" + scoreData);
            }
        }
    }

    /// <summary>
    /// 记录每种金币的次数
    /// </summary>
    /// <param name="coin"></param>
    public static void SendCoinData(int coin)
    {
        // Same inclusive upper bounds as SendScoreData on a smaller scale: 10 reports 0-10, 11
        // reports 10-30, and anything above 800 reports 800+.
        string coinData = "0-10";
        if (coin <= 10)
            coinData = "0-10";
        else if (coin <= 30)
            coinData = "10-30";
        else if (coin <= 50)
            coinData = "30-50";
        else if (coin <= 70)
            coinData = "50-70";
        else if (coin <= 100)
            coinData = "70-100";
        else if (coin <= 150)
            coinData = "100-150";
        else if (coin <= 200)
            coinData = "150-200";
        else if (coin <= 300)
            coinData = "200-300";
        else if (coin <= 400)
            coinData = "300-400";
        else if (coin <= 500)
            coinData = "400-500";
        else if (coin <= 800)
            coinData = "500-800";
        else
            coinData = "800+";

        if (ParentCenterData.BabyAge == 0)
        {
            // The unfilled-age coin marker uses a shorter prefix than the score marker, but the
            // two are kept in separate lists, so they never collide.
            if (!StorageData.CollectionCoinData.Contains("未填写" + coinData))
            {
                EventCount("未填写年龄的跑步获得金币明细", coinData);
                StorageData.SetCollectionCoinData("未填写" + coinData);
            }
        }
        else if (ParentCenterData.BabyAge == 6)
        {
            if (!StorageData.CollectionCoinData.Contains("6周岁以上" + coinData))
            {
                EventCount("6周岁以上跑步获得金币明细", coinData);
                StorageData.SetCollectionCoinData("6周岁以上" + coinData);
            }
        }
        else
        {
            if (!StorageData.CollectionCoinData.Contains((ParentCenterData.BabyAge + 1).ToString() + "周岁" + coinData))
            {
                EventCount((ParentCenterData.BabyAge + 1) + "周岁跑步获得金币明细", coinData);
                StorageData.SetCollectionCoinData((ParentCenterData.BabyAge + 1) + "周岁" + coinData);
            }
        }
    }

    /// <summary>
    /// 换装道具购买数据
    /// </summary>
    /// <param name="cloth"></param>
    public static void SendClothData(string cloth)
    {
        // Unlike the score and coin methods, this one has no once-only check, so every purchase
        // sends an event.
        if (ParentCenterData.BabyAge == 0)
        {
            EventCount("未填写年龄换装-道具购买明细", cloth);
        }
        else if (ParentCenterData.BabyAge == 6)
        {
            EventCount("6周岁以上换装-道具购买明细", cloth);
        }
        else
        {
            EventCount((ParentCenterData.BabyAge + 1) + "周岁换装-道具购买明细", cloth);
        }
    }

    /// <summary>
    /// 打点数据的事件，并且加上年龄参数
    /// </summary>
    /// <param name="eventId"></param>
    public static void SendDataWithAge(string eventId)
    {
        // The label is the age range, so BabyAge 3 gives 3-4周岁, while 0 and 6 use fixed labels.
        // The event name passes through unchanged and must be a dataConfig key.
        if (ParentCenterData.BabyAge == 0)
        {
            EventCount(eventId, "未填写年龄");
        }
        else if (ParentCenterData.BabyAge == 6)
        {
            EventCount(eventId, "6周岁以上");
        }
        else
        {
            EventCount(eventId, ParentCenterData.BabyAge + "-" + (ParentCenterData.BabyAge + 1) + "周岁");
        }
    }
}
