using UnityEngine;

/// <summary>
/// Holds the game's panels; switches back to the welcome view and shows or hides the swipe guide
/// arrows on RunningUI.
/// </summary>
public class GameUIManager : Singleton<GameUIManager>
{
    public StartUI StartUI;
    public RunningUI RunningUI;
    public OverUI OverUI;
    public ClothUI ClothUI;
    public DiamonUI DiamonUI;
    public ResurrectionUI ResurrectionUI;
    public CameraController CameraController;

    // Set for the last guided swipe; making it marks the guide as seen.
    public bool IsLastGuide;

    //回到主界面
    public void ChangeToWelcomView()
    {
        StartUI.gameObject.SetActive(true);
        RunningUI.gameObject.SetActive(false);
        RunningUI.PauseUI.SetActive(false);
        OverUI.gameObject.SetActive(false);
        ClothUI.gameObject.SetActive(false);
        DiamonUI.gameObject.SetActive(false);
        ResurrectionUI.gameObject.SetActive(false);

        GameController.Instance.IsGameRunning = false;
        Singleton<PlayerController>.Instance.ChangeToWelcomViewState();
        CameraController.MoveStartPosition();
        SoundsManager.PlayWelcomViewSound();

        // Leaving a run mid-guide only hides the arrows; the guide is not counted as seen.
        RunningUI.HideGuide();
    }

    //显示引导箭头
    public void ShowDirectionGuide(DragDirectionEnum direction)
    {
        RunningUI.ShowGuide(direction);
    }

    //隐藏引导箭头
    public void HideDirectionGuide()
    {
        RunningUI.HideGuide();
        if (IsLastGuide)
        {
            IsLastGuide = false;
            StorageData.HaveGuideBefore = true;
        }
    }
}
