/*
 * Age-selection screen that wires every ChooseAgeItem to SelectAge. Each pick highlights the
 * matching item, shows the age with a short pop animation and reveals the confirm button.
 * Confirming stores the last picked age, logs it as an analytics event and destroys the screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChooseAgeUI : MonoBehaviour
{
    public Text ShowAgeText;
    public GameObject ConfirmButton;
    public List<ChooseAgeItem> Items;

    private int selectedAge;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Init(SelectAge);
        }
        EventTriggerListener.Get(ConfirmButton).onClick = ConfirmOnClick;
        SoundsManager.PlayAskAgeSound();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SelectAge(int age)
    {
        if (!ConfirmButton.activeSelf)
        {
            ConfirmButton.SetActive(true);
        }

        SoundsManager.PlayAgeSound(age);
        selectedAge = age;
        // The running scale tween is killed before restarting from 1.3, so rapid picks restart the
        // pop instead of fighting an earlier tween.
        ShowAgeText.rectTransform.DOKill();
        ShowAgeText.rectTransform.localScale = Vector3.one * 1.3f;
        ShowAgeText.text = age.ToString();
        ShowAgeText.rectTransform.DOScale(1, 0.2f);

        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].Age == age)
            {
                Items[i].Select();
            }
            else
            {
                Items[i].Unselect();
            }
        }
    }


    private void ConfirmOnClick(GameObject target)
    {
        StorageData.PlayerAge = selectedAge;
        SoundsManager.PlayNormalClickSound();
        DataCollection.EventCount("开场年龄",selectedAge.ToString());
        Destroy(this.gameObject);
    }
}
