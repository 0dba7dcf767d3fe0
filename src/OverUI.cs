using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over screen: the run's score and coins; again starts a new run, return goes home.
/// </summary>
public class OverUI : MonoBehaviour
{
    public Text ScoreText;
    public Text CoinText;
    public GameObject AgainButton;
    public GameObject ReturnButton;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(AgainButton).onClick = AgainOnClick;
        EventTriggerListener.Get(ReturnButton).onClick = ReturnOnClick;
    }

    public void Show(int score, int coin)
    {
        ScoreText.text = score.ToString();
        CoinText.text = coin.ToString();
        gameObject.SetActive(true);
    }

    private void AgainOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        GameController.Instance.GameRestart();
    }

    // Also called by the back key with a null GameObject.
    public void ReturnOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        GameUIManager.Instance.ChangeToWelcomView();
    }
}
