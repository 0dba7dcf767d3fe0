/*
 * One outfit entry in the wardrobe screen, with a dressed player preview. The first Init call
 * loads the outfit prefab by name, dresses the preview and keeps the callback. A null item stands
 * for wearing nothing and gets placeholder data with price 0. Every Init call also refreshes the
 * owned marker, the worn or unworn sprite and the preview animation index. A click hands the
 * loaded prefab and the item data back to the owner, which calls SetSelected to grow or shrink the
 * preview.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClothUIItem : MonoBehaviour
{
    public PlayerChangeCloth Player;
    public ClothConfigData.ClothItem ItemData { get; private set; }
    public Animator PlayerAnimator;
    public GameObject CanBuyIcon;
    public Button SelectButton;
    public Image SelectImage;
    public GameObject SelectEffect;
    public Sprite SelectedSprite;
    public Sprite UnselectedSprite;
    

    private Action<Transform, ClothConfigData.ClothItem> selectCallback;
    private bool haveInit;
    private Transform cloth;
    void Start()
    {
        SelectButton.onClick.AddListener(ButtonOnClick);
    }

    void OnDestroy()
    {
        SelectButton.onClick.RemoveAllListeners();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(ClothConfigData.ClothItem item, int animIndex, Action<Transform, ClothConfigData.ClothItem> callback)
    {
        // Repeated Init calls only refresh the display; they do not reload the prefab or redress
        // the preview.
        if (!haveInit)
        {
            haveInit = true;
            if (item!=null)
            {
                ItemData = item;
                cloth = Resources.Load<Transform>("服装/"+item.ClothName);
                Player.ChangeCloth(cloth);
            }
            else
            {
                ItemData = new ClothConfigData.ClothItem();
                ItemData.ClothName = string.Empty;
                ItemData.ClothPrice = 0;
            }
            selectCallback = callback;            
        }
        if(item!=null)
        {
            // The marker shows only for owned outfits, and its sprite shows whether this outfit is
            // the one currently worn.
            SelectImage.gameObject.SetActive(StorageData.ClothList.Contains(item.ClothName));
            if(StorageData.CurrentCloth == item.ClothName)
            {
                SelectImage.sprite = SelectedSprite;
            }
            else
            {
                SelectImage.sprite = UnselectedSprite;
            }
        }
        else
        {
            // The no-outfit entry always shows the marker.
            SelectImage.gameObject.SetActive(true);
            if (StorageData.CurrentCloth == string.Empty)
            {
                SelectImage.sprite = SelectedSprite;
            }
            else
            {
                SelectImage.sprite = UnselectedSprite;
            }
        }
        PlayerAnimator.SetInteger("Index", animIndex);
    }

    public void ButtonOnClick()
    {        
        if (selectCallback != null)
        {
            // For the no-outfit entry, cloth is never loaded, so the callback receives a null
            // transform with the placeholder data.
            selectCallback(cloth, ItemData);
        }       
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            PlayerAnimator.transform.DOScale(300,0.2f);
            SelectEffect.SetActive(true);
        }
        else
        {
            PlayerAnimator.transform.DOScale(250, 0.2f);
            SelectEffect.SetActive(false);
        }
    }
}
