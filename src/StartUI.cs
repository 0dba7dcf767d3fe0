using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start screen: start a run, open the outfit shop, switch the sound on or off.
/// </summary>
public class StartUI : MonoBehaviour
{
    public GameObject StartButton;
    public GameObject ClothButton;
    public GameObject SoundButton;
    public Image SoundImage;
    public Sprite SoundOnSprite;
    public Sprite SoundOffSprite;

    // Sound is on at launch, as in SoundsManager.
    private bool soundOn = true;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(StartButton).onClick = StartOnClick;
        EventTriggerListener.Get(ClothButton).onClick = ClothOnClick;
        EventTriggerListener.Get(SoundButton).onClick = SoundOnClick;
    }

    private void StartOnClick(GameObject go)
    {
        // StartRun plays the start button's own click sound.
        GameController.Instance.StartRun();
    }

    private void ClothOnClick(GameObject go)
    {
        SoundsManager.PlayNormalClickSound();
        gameObject.SetActive(false);
        GameUIManager.Instance.ClothUI.gameObject.SetActive(true);
    }

    private void SoundOnClick(GameObject go)
    {
        // The click source stays enabled when the sound is closed, so the click is heard either way.
        SoundsManager.PlayNormalClickSound();
        if (soundOn)
        {
            soundOn = false;
            SoundsManager.CloseSound();
            SoundImage.sprite = SoundOffSprite;
        }
        else
        {
            soundOn = true;
            SoundsManager.OpenSound();
            SoundImage.sprite = SoundOnSprite;
        }
    }
}
