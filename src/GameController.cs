/*
 * Steers a run through the player, UI and sound singletons. Start links player hits to camera
 * shake and shows the welcome view. StartRun and GameRestart zero the run totals and start
 * running. Update works only while IsGameRunning: it counts down double coins and sets the score
 * to the runner's z. Props call the pickup methods. SetGameOver stops the run and shows the
 * resurrection panel, which leads either to Resurrection, where the run resumes under a shield, or
 * to GameOver, which shows and reports the totals.
 */
using UnityEngine;

/// <summary>
/// The game's flow: welcome view at launch, a run, its score and coins, the power-ups, death,
/// resurrection, restart and the game over screen.
/// </summary>
public class GameController : Singleton<GameController>
{
    public CameraController CameraController;
    public RoadCreator RoadCreator;
    public PropsCreator PropsCreator;

    public float MagnetTime = 10;
    public float ShieldTime = 10;
    /// <summary>
    /// This is in seconds, since Update subtracts Time.deltaTime from it.
    /// </summary>
    public float DoubleCoinTime = 10;
    public float SkateboardTime = 8;
    // After a revive the shield takes the hit of the obstacle that stopped the runner.
    public float ResurrectionShieldTime = 3;

    public bool IsGameRunning { get; set; }

    private int score;
    private int runCoin;
    /// <summary>
    /// Double coins are active while this is above 0. Update skips it while not running, so a pause
    /// freezes the remaining time.
    /// </summary>
    private float doubleCoinTime;

    void Start()
    {
        Singleton<PlayerController>.Instance.SetOnPlayerHitCallback(CameraController.ShakeCamera);
        Singleton<GameUIManager>.Instance.ChangeToWelcomView();
    }

    void Update()
    {
        if (!IsGameRunning) return;

        if (doubleCoinTime > 0)
        {
            doubleCoinTime -= Time.deltaTime;
        }
        // 分数就是跑的距离
        score = (int)Singleton<PlayerController>.Instance.transform.position.z;
        Singleton<GameUIManager>.Instance.RunningUI.SetScore(score, runCoin);
    }

    private void ResetRun()
    {
        score = 0;
        runCoin = 0;
        doubleCoinTime = 0;
        Singleton<GameUIManager>.Instance.RunningUI.ShowShieldIcon(false);
    }

    public void StartRun()
    {
        SoundsManager.PlayClickStartButton();
        Singleton<GameUIManager>.Instance.StartUI.gameObject.SetActive(false);
        Singleton<GameUIManager>.Instance.RunningUI.gameObject.SetActive(true);
        ResetRun();

        RoadCreator.StartRun();
        CameraController.MoveToStartRunPosition();
        // Running starts only in the callback, once the runner reaches the start point, so the
        // approach adds no score.
        Singleton<PlayerController>.Instance.RunToStartPoint(() =>
        {
            IsGameRunning = true;
            SoundsManager.PlayBackgroundSound();
        });
    }

    public void AddCoin(int number)
    {
        if (doubleCoinTime > 0)
        {
            // During double coins, a 1-coin pickup adds 2 to both the run total and the stored
            // coins.
            number *= 2;
        }
        runCoin += number;
        StorageData.Coin += number;
        SoundsManager.PlayGetCoin();
        Singleton<PlayerController>.Instance.ShowCoinEffect();
    }

    public void GetMagnet()
    {
        SoundsManager.PlayGetPropSound();
        Singleton<PlayerController>.Instance.ShowMagnetEffect(MagnetTime);
    }

    public void GetShield()
    {
        SoundsManager.PlayGetPropSound();
        Singleton<PlayerController>.Instance.ShowShieldEffect(ShieldTime);
        Singleton<GameUIManager>.Instance.RunningUI.ShowShieldIcon(true);
    }

    public void GetDoubleCoin()
    {
        SoundsManager.PlayGetPropSound();
        doubleCoinTime = DoubleCoinTime;
    }

    public void GetSkateboard()
    {
        SoundsManager.PlayGetPropSound();
        PlayerController player = Singleton<PlayerController>.Instance;
        // The reward coins lie along the flight: from where the board has climbed, over the distance it flies.
        PropsCreator.CreateRewardCoins(new Vector3(0, 8.4f, player.transform.position.z + 10), player.CurrentSpeed * 1.5f * SkateboardTime);
        player.ShowSkateboard(SkateboardTime);
    }

    public void HideShield()
    {
        Singleton<GameUIManager>.Instance.RunningUI.ShowShieldIcon(false);
    }

    public void SetGameOver()
    {
        IsGameRunning = false;
        SoundsManager.StopBackgroundSound();
        Singleton<GameUIManager>.Instance.ResurrectionUI.gameObject.SetActive(true);
    }

    public void GamePause()
    {
        // The guard makes a pause during the approach, or after death, change nothing.
        if (!IsGameRunning) return;
        IsGameRunning = false;
        Singleton<PlayerController>.Instance.GamePause();
        Singleton<GameUIManager>.Instance.RunningUI.PauseUI.SetActive(true);
    }

    public void GameResume()
    {
        Singleton<GameUIManager>.Instance.RunningUI.PauseUI.SetActive(false);
        Singleton<PlayerController>.Instance.GameResume();
        IsGameRunning = true;
    }

    public void Resurrection()
    {
        Singleton<GameUIManager>.Instance.ResurrectionUI.gameObject.SetActive(false);
        Singleton<PlayerController>.Instance.Resurrection();
        Singleton<PlayerController>.Instance.ShowShieldEffect(ResurrectionShieldTime);
        // Setting this last means the score resumes only after the player has been revived and
        // shielded.
        IsGameRunning = true;
        SoundsManager.PlayBackgroundSound();
    }

    public void GameOver()
    {
        Singleton<GameUIManager>.Instance.ResurrectionUI.gameObject.SetActive(false);
        // The score shown is the one the last running Update computed.
        Singleton<GameUIManager>.Instance.OverUI.Show(score, runCoin);
        DataCollection.SendScoreData(score);
        DataCollection.SendCoinData(runCoin);
        SoundsManager.PlayGameOverViewSound();
    }

    public void GameRestart()
    {
        Singleton<GameUIManager>.Instance.OverUI.gameObject.SetActive(false);
        Singleton<GameUIManager>.Instance.RunningUI.gameObject.SetActive(true);
        ResetRun();

        Singleton<PlayerController>.Instance.GameRestart();
        RoadCreator.StartRun();
        // Unlike StartRun, a restart starts running at once, without a run to the start point.
        IsGameRunning = true;
        SoundsManager.PlayBackgroundSound();
    }
}
