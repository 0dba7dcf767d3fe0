using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown at death: revive for DiamondCost diamonds, or open the diamond shop when there are too
/// few; giving up goes to the game over screen.
/// </summary>
public class ResurrectionUI : MonoBehaviour
{
    public Text CostText;
    public Text DiamondText;
    public GameObject ReviveButton;
    public GameObject GiveUpButton;
    public int DiamondCost = 5;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(ReviveButton).onClick = ReviveOnClick;
        EventTriggerListener.Get(GiveUpButton).onClick = GiveUpOnClick;
    }

    void OnEnable()
    {
        RefreshText();
    }

    // Diamonds may be bought in DiamonUI on top of this panel, so the texts follow every frame.
    void Update()
    {
        RefreshText();
    }

    private void RefreshText()
    {
        CostText.text = DiamondCost.ToString();
        DiamondText.text = StorageData.Diamond.ToString();
    }

    private void ReviveOnClick(GameObject go)
    {
        if (StorageData.Diamond >= DiamondCost)
        {
            StorageData.Diamond -= DiamondCost;
            StorageData.ResurrectionTime++;
            if (StorageData.ResurrectionTime == 1)
            {
                DataCollection.SendDataWithAge("懂得购买生命-首次购买");
            }
            else if (StorageData.ResurrectionTime == 2)
            {
                DataCollection.SendDataWithAge("续命-累计续命2次");
            }
            SoundsManager.PlayResurrectionSound();
            GameController.Instance.Resurrection();
        }
        else
        {
            // Too few diamonds: the shop opens on top, this panel stays under it.
            SoundsManager.PlayNormalClickSound();
            GameUIManager.Instance.DiamonUI.gameObject.SetActive(true);
        }
    }

    private void GiveUpOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        Close();
    }

    // Also called by the back key.
    public void Close()
    {
        GameController.Instance.GameOver();
    }
}
