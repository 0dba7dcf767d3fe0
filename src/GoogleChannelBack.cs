/*
 * Handles the back key by acting on the topmost screen, checked in a fixed order: game-over,
 * wardrobe, diamond shop, resurrection, running screen during play, start screen, then pause
 * panel. Nothing happens while NativePluginEventHandler.isCloseVideoAd is false. On the start
 * screen, the first press shows a toast and a second press within about two seconds quits. Update
 * clears the pending press once that window has passed.
 */
using Talmenix.BabyModule;
using Talmenix.Framework.Extension;
using UnityEngine;

public class GoogleChannelBack : BabyEscapeInternationalBase
{
    private float escTime;
    private bool isClicked;

    protected override void Update()
    {
        base.Update();
        if (isClicked)
        {
            escTime += Time.deltaTime;
            // Time accumulates only while a press is pending, so each first press opens a fresh
            // window of just over two seconds.
            if (escTime > 2f)
            {
                escTime = 0f;
                isClicked = false;
            }
        }
    }

    public override void OnEscapeClick()
    {
        OnEscape(string.Empty);
    }

    protected override void OnEscape(string sceneName)
    {
        if (NativePluginEventHandler.isCloseVideoAd)
        {
            if (Singleton<GameUIManager>.Instance.OverUI.gameObject.activeSelf)
            {
                Singleton<GameUIManager>.Instance.OverUI.ReturnOnClick(null);
            }
            else if (Singleton<GameUIManager>.Instance.ClothUI.gameObject.activeSelf)
            {
                Singleton<GameUIManager>.Instance.ClothUI.ReturnButtonOnClick(null);
            }
            else if (Singleton<GameUIManager>.Instance.DiamonUI.gameObject.activeSelf)
            {
                Singleton<GameUIManager>.Instance.DiamonUI.ReturnOnClick(null);
            }
            else if (Singleton<GameUIManager>.Instance.ResurrectionUI.gameObject.activeSelf)
            {
                Singleton<GameUIManager>.Instance.ResurrectionUI.Close();
            }
            else if (Singleton<GameController>.Instance.IsGameRunning && Singleton<GameUIManager>.Instance.RunningUI.gameObject.activeSelf)
            {
                Singleton<GameUIManager>.Instance.RunningUI.PauseOnClick(null);
            }
            else if (Singleton<GameUIManager>.Instance.StartUI.gameObject.activeSelf)
            {
                if (isClicked)
                {
                    isClicked = false;
                    Application.Quit();
                }
                else
                {
                    isClicked = true;
                    BabyAnd.ShowToast(BabySystem.GetCurrentLanguageEscapeTip());
                }
            }
            else if (Singleton<GameUIManager>.Instance.RunningUI.PauseUI.activeSelf)
            {
                // This is reached only when no screen above matched, so back on the pause panel
                // returns to the welcome view.
                Singleton<GameUIManager>.Instance.ChangeToWelcomView();
            }
        }
    }
}
