using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-run screen: score and coin texts, shield icon, swipe guide arrows, pause button and the
/// pause panel with resume and home. GameController shows and hides PauseUI.
/// </summary>
public class RunningUI : MonoBehaviour
{
    public Text ScoreText;
    public Text CoinText;
    public GameObject ShieldIcon;
    public GameObject UpGuide;
    public GameObject DownGuide;
    public GameObject LeftGuide;
    public GameObject RightGuide;
    public GameObject PauseButton;
    public GameObject PauseUI;
    public GameObject ResumeButton;
    public GameObject HomeButton;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(PauseButton).onClick = PauseOnClick;
        EventTriggerListener.Get(ResumeButton).onClick = ResumeOnClick;
        EventTriggerListener.Get(HomeButton).onClick = HomeOnClick;
    }

    public void SetScore(int score, int coin)
    {
        ScoreText.text = score.ToString();
        CoinText.text = coin.ToString();
    }

    public void ShowShieldIcon(bool show)
    {
        ShieldIcon.SetActive(show);
    }

    // Only the arrow of the asked direction is shown.
    public void ShowGuide(DragDirectionEnum direction)
    {
        UpGuide.SetActive(direction == DragDirectionEnum.Up);
        DownGuide.SetActive(direction == DragDirectionEnum.Down);
        LeftGuide.SetActive(direction == DragDirectionEnum.Left);
        RightGuide.SetActive(direction == DragDirectionEnum.Right);
    }

    public void HideGuide()
    {
        UpGuide.SetActive(false);
        DownGuide.SetActive(false);
        LeftGuide.SetActive(false);
        RightGuide.SetActive(false);
    }

    // Also called by the back key with a null GameObject.
    public void PauseOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        GameController.Instance.GamePause();
    }

    private void ResumeOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        GameController.Instance.GameResume();
    }

    private void HomeOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        GameUIManager.Instance.ChangeToWelcomView();
    }
}
