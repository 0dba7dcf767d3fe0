using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outfit shop: cell 0 is "no outfit", cell i+1 is ClothConfig item i. Choosing an owned cell wears
/// it; an affordable one is bought first; an unaffordable one changes nothing.
/// </summary>
public class ClothUI : MonoBehaviour
{
    public List<ClothUIItem> Items;
    public Text CoinText;
    public GameObject ReturnButton;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(ReturnButton).onClick = ReturnButtonOnClick;
    }

    void OnEnable()
    {
        StorageData.EnterClothUICount++;
        if (StorageData.EnterClothUICount == 1)
        {
            DataCollection.SendDataWithAge("换装-首次进入换装页面");
        }
        else if (StorageData.EnterClothUICount == 3)
        {
            DataCollection.SendDataWithAge("换装-累计进入3次");
        }
        InitItems();
        Refresh();
    }

    // Init only sets a cell up the first time; later calls refresh its owned and worn marks.
    private void InitItems()
    {
        Items[0].Init(null, 0, OnSelect);
        List<ClothConfigData.ClothItem> list = ConfigData.ClothConfig.ClothList;
        for (int i = 0; i < list.Count; i++)
        {
            Items[i + 1].Init(list[i], i + 1, OnSelect);
        }
    }

    private void Refresh()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            string clothName = Items[i].ItemData.ClothName;
            bool owned = clothName == string.Empty || StorageData.ClothList.Contains(clothName);
            Items[i].CanBuyIcon.SetActive(!owned && StorageData.Coin >= Items[i].ItemData.ClothPrice);
            Items[i].SetSelected(clothName == StorageData.CurrentCloth);
        }
        CoinText.text = StorageData.Coin.ToString();
    }

    // cloth is null for the no-outfit cell.
    private void OnSelect(Transform cloth, ClothConfigData.ClothItem item)
    {
        string clothName = item.ClothName;
        bool owned = clothName == string.Empty || StorageData.ClothList.Contains(clothName);
        if (!owned)
        {
            int price = ConfigData.ClothConfig.GetClothPrice(clothName);
            if (StorageData.Coin < price)
            {
                // Too few coins: nothing changes, only the click is heard.
                SoundsManager.PlayNormalClickSound();
                return;
            }
            StorageData.Coin -= price;
            StorageData.BuyCloth(clothName);
            DataCollection.SendClothData(clothName);
            if (!StorageData.HaveBuyCloth)
            {
                DataCollection.SendDataWithAge("换装-首次购买成功");
                StorageData.HaveBuyCloth = true;
            }
        }

        //穿上服装
        StorageData.CurrentCloth = clothName;
        Singleton<PlayerController>.Instance.ChangeCloth(cloth);
        SoundsManager.PlayChangeClothSound();
        InitItems();
        Refresh();
    }

    // Also called by the back key with a null GameObject.
    public void ReturnButtonOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        gameObject.SetActive(false);
        GameUIManager.Instance.StartUI.gameObject.SetActive(true);
    }
}
