/*
 * One button in the age picker. A click reports its Age to the callback given to Init and plays a
 * click sound, and the owner then calls Select or Unselect to swap the sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseAgeItem : MonoBehaviour
{
    public Image ButtonImage;
    public Sprite SelectedSprite;
    public Sprite UnSelectedSprite;
    public int Age;

    private Action<int> selectCallback;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onClick = ButtonOnClick;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(Action<int> select)
    {
        selectCallback = select;
    }

    private void ButtonOnClick(GameObject target)
    {
        // Without Init, a click still plays its sound but reports nothing.
        if (selectCallback != null)
        {
            selectCallback(Age);

        }
        SoundsManager.PlayNormalClickSound();
    }

    public void Select()
    {
        ButtonImage.sprite = SelectedSprite;
    }

    public void Unselect()
    {
        ButtonImage.sprite = UnSelectedSprite;
    }
}
