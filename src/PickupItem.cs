/*
 * Fills one cell of a scrolling hero list from the combat screen's hero data. Init reads the hero
 * at the base class's Index from CombatManagerView, picks the frame, background and type icon from
 * shared sprite tables, loads the portrait from the hero's sprite path and shows the level
 * counting from one. The language is read once in Init and kept in lType. Init and OnStatusChanged
 * both combine it with ItemStatus to show or hide a mask that carries a language-specific combat
 * badge. OnClick opens the hero's info screen through ContextManager, and it needs Init to have
 * run first, because the hero list is only fetched there.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZendaRa;

public class PickupItem : InventoryPickupItem
{
    //头像框
    private Image frameSprite = null;

    private Image backGroundSprite = null;
    //显示等级文字
    private Text levelText = null;

    //英雄类型图像
    private Image heroTypeImage = null;

    //上阵遮罩图片
    private GameObject combatItemMaskObj = null;

    //上阵文字图片
    private Image combatItemMaskImage = null;

    //显示头像
    private Image avatarImage = null;

    //图像数组
    private Sprite[] frameSpriteArray;  //边框
    private Sprite[] bgSpriteArray;     //背景

    private Sprite[] heroTypeSpriteArray;   //英雄种类

    /// <summary>
    /// Shared sprite tables taken from ZendaRaData; the arrays below are views into it, not copies
    /// made here.
    /// </summary>
    private DisplayUISprite uiSpriteArray = null;

    public bool Selected { get; protected set; }

    public bool InSelectedGroup { get; protected set; }

    //保存着英雄的数据
    private List<CharacterData> employedHeroList;
    private int[] currentPlayerTeam;

    //锁定语言类型 使英雄profile的图像不随语言类型变化
    private LanguageType lType;

    //保存图像加载的路径
    private string path;

    private const float DRAG_TIME_THEROHOLD = 0.5f;
    private const float DRAG_DISTANCE_THEROHOLD = 0.5f;
    private Coroutine dragCoroutine;
    private LoopScrollRect parentScrollRect;

    private void Start()
    {
        parentScrollRect = GetComponentInParent<LoopScrollRect>();
    }

    /// <summary>
    /// Binds the cell to the hero at Index. base.Init runs first so that Index and ItemStatus hold
    /// the values used below.
    /// </summary>
    public override void Init(int index)
    {
        base.Init(index);

        // Children are found by fixed paths under this transform (bg, bg_down, level/Text, icon,
        // mask, mask/combat, character). If a child in the prefab is renamed, Find returns null
        // and the GetComponent call on it throws.
        frameSprite = this.transform.Find("bg").GetComponent<Image>();
        backGroundSprite = this.transform.Find("bg_down").GetComponent<Image>();
        //设置等级
        levelText = this.transform.Find("level/Text").GetComponent<Text>();

        //设置种类图像
        heroTypeImage = this.transform.Find("icon").GetComponent<Image>();

        combatItemMaskObj = this.transform.Find("mask").gameObject;

        combatItemMaskImage = this.transform.Find("mask/combat").GetComponent<Image>();

        avatarImage = this.transform.Find("character").GetComponent<Image>();

        uiSpriteArray = ZendaRaData.Instance.UISpriteArray;

        // The field holds the same list object as CombatManagerView, not a copy. Index must
        // therefore be a valid position in that list when Init runs, or the indexing below throws.
        employedHeroList = CombatManagerView.Instance.employedHeroList;
        currentPlayerTeam = CombatManagerView.Instance.currentPlayerTeam;

        HeroType heroType = employedHeroList[Index].heroType;

        frameSpriteArray = uiSpriteArray.frameSpriteArray;
        bgSpriteArray = uiSpriteArray.bgSpriteArray;
        heroTypeSpriteArray = uiSpriteArray.heroTypeSpriteArray;

        HeroLevel heroLevel = employedHeroList[Index].heroLevel;

        // path holds the portrait path at first. The DISABLE branches later reuse the same field
        // for the badge path.
        path = employedHeroList[Index].profileSpritePath;

        // Resources.Load takes a path relative to a Resources folder, without file extension. It
        // returns null when nothing matches, which leaves the portrait Image with no sprite.
        avatarImage.sprite = Resources.Load<Sprite>(path);

        // The type icon is switched on for every hero before its sprite is chosen.
        heroTypeImage.gameObject.SetActive(true);
        //初始化图像边框
        switch (heroLevel)
        {
            case HeroLevel.Level0:
                frameSprite.sprite = frameSpriteArray[0];
                backGroundSprite.sprite = bgSpriteArray[0];
                frameSprite.SetNativeSize();
                backGroundSprite.SetNativeSize();
                // Type icon slots: Defencer 0, Attacker 1, FarAttacker 2, Wizard 3, Piker 4. Any
                // other type keeps the sprite the Image already had.
                switch (heroType)
                {
                    case HeroType.Attacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[1];
                        break;

                    case HeroType.Defencer:
                        heroTypeImage.sprite = heroTypeSpriteArray[0];
                        break;

                    case HeroType.FarAttacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[2];
                        break;

                    case HeroType.Wizard:
                        heroTypeImage.sprite = heroTypeSpriteArray[3];
                        break;

                    case HeroType.Piker:
                        heroTypeImage.sprite = heroTypeSpriteArray[4];
                        break;
                }
                // SetNativeSize resizes the Image to the pixel size of its new sprite, so icons of
                // different sizes keep their own dimensions.
                heroTypeImage.SetNativeSize();
                // Level is stored counting from zero and shown counting from one, so a hero with
                // Level 0 reads "1". Adding string.Empty turns the integer sum into text.
                levelText.text = (employedHeroList[Index].Level + 1) + string.Empty;
                break;

            case HeroLevel.Level1:
                frameSprite.sprite = frameSpriteArray[1];
                backGroundSprite.sprite = bgSpriteArray[1];
                frameSprite.SetNativeSize();
                backGroundSprite.SetNativeSize();
                switch (heroType)
                {

                    case HeroType.Defencer:
                        heroTypeImage.sprite = heroTypeSpriteArray[0];
                        break;
                    case HeroType.Attacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[1];
                        break;

                    case HeroType.FarAttacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[2];
                        break;

                    case HeroType.Wizard:
                        heroTypeImage.sprite = heroTypeSpriteArray[3];
                        break;

                    case HeroType.Piker:
                        heroTypeImage.sprite = heroTypeSpriteArray[4];
                        break;
                }
                heroTypeImage.SetNativeSize();
                levelText.text = (employedHeroList[Index].Level + 1) + string.Empty;
                break;

            case HeroLevel.Level2:
                frameSprite.sprite = frameSpriteArray[2];
                backGroundSprite.sprite = bgSpriteArray[2];
                frameSprite.SetNativeSize();
                backGroundSprite.SetNativeSize();
                switch (heroType)
                {

                    case HeroType.Defencer:
                        heroTypeImage.sprite = heroTypeSpriteArray[0];
                        break;
                    case HeroType.Attacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[1];
                        break;

                    case HeroType.FarAttacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[2];
                        break;

                    case HeroType.Wizard:
                        heroTypeImage.sprite = heroTypeSpriteArray[3];
                        break;

                    case HeroType.Piker:
                        heroTypeImage.sprite = heroTypeSpriteArray[4];
                        break;
                }
                heroTypeImage.SetNativeSize();
                levelText.text = (employedHeroList[Index].Level + 1) + string.Empty;
                break;

            case HeroLevel.Level3:
                frameSprite.sprite = frameSpriteArray[3];
                backGroundSprite.sprite = bgSpriteArray[3];
                frameSprite.SetNativeSize();
                backGroundSprite.SetNativeSize();
                switch (heroType)
                {

                    case HeroType.Defencer:
                        heroTypeImage.sprite = heroTypeSpriteArray[0];
                        break;
                    case HeroType.Attacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[1];
                        break;

                    case HeroType.FarAttacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[2];
                        break;

                    case HeroType.Wizard:
                        heroTypeImage.sprite = heroTypeSpriteArray[3];
                        break;

                    case HeroType.Piker:
                        heroTypeImage.sprite = heroTypeSpriteArray[4];
                        break;
                }
                heroTypeImage.SetNativeSize();
                levelText.text = (employedHeroList[Index].Level + 1) + string.Empty;
                break;

            case HeroLevel.Level4:
                frameSprite.sprite = frameSpriteArray[4];
                backGroundSprite.sprite = bgSpriteArray[4];
                frameSprite.SetNativeSize();
                backGroundSprite.SetNativeSize();
                switch (heroType)
                {

                    case HeroType.Defencer:
                        heroTypeImage.sprite = heroTypeSpriteArray[0];
                        break;
                    case HeroType.Attacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[1];
                        break;

                    case HeroType.FarAttacker:
                        heroTypeImage.sprite = heroTypeSpriteArray[2];
                        break;

                    case HeroType.Wizard:
                        heroTypeImage.sprite = heroTypeSpriteArray[3];
                        break;

                    case HeroType.Piker:
                        heroTypeImage.sprite = heroTypeSpriteArray[4];
                        break;
                }
                heroTypeImage.SetNativeSize();
                levelText.text = (employedHeroList[Index].Level + 1) + string.Empty;
                break;
        }

        lType = LTLocalization.LanguageType;

        // Chinese uses the cn badge folder, and every other language falls back to en. A DISABLE
        // item shows the mask with the badge, UNOCCUPIED hides the mask, and any other status
        // leaves the mask as it was.
        switch (lType)
        {
            case LanguageType.CN:
                {
                    if (ItemStatus == InventoryItemStatus.DISABLE)
                    {
                        combatItemMaskObj.SetActive(true);
                        path = "Texture/LanguageProfile/cn/icon_combat";
                        combatItemMaskImage.sprite = Resources.Load<Sprite>(path);
                        combatItemMaskImage.SetNativeSize();
                    }
                    else if (ItemStatus == InventoryItemStatus.UNOCCUPIED)
                    {
                        combatItemMaskObj.SetActive(false);
                    }
                }
                break;
            default:
                {
                    if (ItemStatus == InventoryItemStatus.DISABLE)
                    {
                        combatItemMaskObj.SetActive(true);
                        path = "Texture/LanguageProfile/en/icon_combat";
                        combatItemMaskImage.sprite = Resources.Load<Sprite>(path);
                        combatItemMaskImage.SetNativeSize();
                    }
                    else if (ItemStatus == InventoryItemStatus.UNOCCUPIED)
                    {
                        combatItemMaskObj.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Plays the click tone, then pushes an info context for the hero this cell shows.
    /// </summary>
    public override void OnClick()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(employedHeroList[Index]));
    }

    /// <summary>
    /// Repeats Init's mask logic for the new ItemStatus, using the language captured in Init rather
    /// than the current one. The null checks make it do nothing if Init has not yet found the mask
    /// object.
    /// </summary>
    public override void OnStatusChanged()
    {
        switch (lType)
        {
            case LanguageType.CN:
                {
                    if (ItemStatus == InventoryItemStatus.DISABLE)
                    {
                        if (combatItemMaskObj != null)
                        {
                            combatItemMaskObj.SetActive(true);
                            path = "Texture/LanguageProfile/cn/icon_combat";
                            combatItemMaskImage.sprite = Resources.Load<Sprite>(path);
                            combatItemMaskImage.SetNativeSize();
                        }
                    }
                    else if (ItemStatus == InventoryItemStatus.UNOCCUPIED)
                    {
                        if (combatItemMaskObj != null)
                            combatItemMaskObj.SetActive(false);
                    }
                }
                break;
            default:
                {
                    if (ItemStatus == InventoryItemStatus.DISABLE)
                    {
                        if (combatItemMaskObj != null)
                        {
                            combatItemMaskObj.SetActive(true);
                            path = "Texture/LanguageProfile/en/icon_combat";
                            combatItemMaskImage.sprite = Resources.Load<Sprite>(path);
                            combatItemMaskImage.SetNativeSize();
                        }
                    }
                    else if (ItemStatus == InventoryItemStatus.UNOCCUPIED)
                    {
                        if (combatItemMaskObj != null)
                            combatItemMaskObj.SetActive(false);
                    }
                }
                break;
        }
    }
}
