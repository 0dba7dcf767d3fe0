using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Diamond shop: button i buys DiamondConfig item i, DiamondNumebr diamonds for DiamonCost coins.
/// </summary>
public class DiamonUI : MonoBehaviour
{
    public List<GameObject> ItemButtons;
    public List<Text> ItemTexts;
    public Text CoinText;
    public Text DiamondText;
    public GameObject ReturnButton;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < ConfigData.DiamonConfig.DiamondList.Count; i++)
        {
            EventTriggerListener.Get(ItemButtons[i]).onClick = BuyOnClick;
        }
        EventTriggerListener.Get(ReturnButton).onClick = ReturnOnClick;
    }

    void OnEnable()
    {
        RefreshText();
    }

    private void RefreshText()
    {
        List<DiamondConfigData.DiamondItem> list = ConfigData.DiamonConfig.DiamondList;
        for (int i = 0; i < list.Count; i++)
        {
            // e.g. "5 = 100": diamonds = coins
            ItemTexts[i].text = list[i].DiamondNumebr + " = " + list[i].DiamonCost;
        }
        CoinText.text = StorageData.Coin.ToString();
        DiamondText.text = StorageData.Diamond.ToString();
    }

    private void BuyOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        DiamondConfigData.DiamondItem item = ConfigData.DiamonConfig.DiamondList[ItemButtons.IndexOf(go)];
        // Too few coins buys nothing.
        if (StorageData.Coin >= item.DiamonCost)
        {
            StorageData.Coin -= item.DiamonCost;
            StorageData.Diamond += item.DiamondNumebr;
        }
        RefreshText();
    }

    // Also called by the back key with a null GameObject.
    public void ReturnOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        gameObject.SetActive(false);
    }
}
