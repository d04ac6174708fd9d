/*
 * Fills one cell of the recruiting hero grid. Init(int) stores the cell index as id, and Register
 * looks up the child images and adds the click listener once per object. The private Init then
 * reads the slot count from the profile, the hero list from RecruitingManagerView and the sprite
 * tables from ZendaRaData. It gives the cell a hero portrait framed by level and then overrides
 * that by comparing id with the hired-hero count and the slot count. OnClick opens either slot
 * recruiting or the hero's info screen, depending on the same comparison.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class RecruitingItemManager : LoopScrollRectItem
{
    private Button button;

    private Sprite[] frameSpriteArray;

    private Sprite bgSprite;

    private CharacterData[] characterDataArray;

    private int id;
    private int characterId;
    private Image frameImage;
    private Image lockImage;
    private Image backGroundImage;
    private Image avatarImage;

    private int heroCount;
    private int heroSlotNumber;
    private HeroSlotUnlockObject[] heroSlotUnlockObjectArray;

    private int hadheroCount;
    private List<CharacterData> employedHeroList;

    /// <summary>
    /// Set by Register, so the lookups and the click listener happen only once per object, even if
    /// Init runs again.
    /// </summary>
    private bool isInit = false;

    public override void Init(int index)
    {
        base.Init(index);
        id = index;

        Init();
    }

    private void OnClick()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        // The cell whose index equals the slot count is the entry for recruiting a new slot. Other
        // enabled cells open the hero found by GetCharacterId, which is indexed into
        // characterDataArray by the hero's own id.
        if (id == heroCount)
        {
            Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
        }
        else
        {
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(characterDataArray[characterId]));
        }
    }

    private void Register()
    {
        if (isInit)
        {
            return;
        }

        button = GetComponent<Button>();

        button.onClick.AddListener(OnClick);

        characterDataArray = StrategyGameData.Instance.characterDataArray;
        frameImage = this.transform.Find("frame").GetComponent<Image>();
        lockImage = this.transform.Find("lock").GetComponent<Image>();
        avatarImage = this.transform.Find("character").GetComponent<Image>();
        backGroundImage = this.GetComponent<Image>();

        isInit = true;
    }
    private void Init()
    {
        Register();

        frameSpriteArray = ZendaRaData.Instance.UISpriteArray.recruitingFrameSpriteArray;

        bgSprite = ZendaRaData.Instance.UISpriteArray.recruitingBgSprite;

        heroCount = StrategyGameData.Instance.profile.HeroCount;
        heroSlotUnlockObjectArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;

        employedHeroList = RecruitingManagerView.Instance.employedHeroList;
        hadheroCount = employedHeroList.Count;
        GetCharacterId();

        // The first check also keeps heroSlotUnlockObjectArray[heroCount] in range for the second.
        // When the cell is at or past the slot count and the profile's AdsCount meets the next
        // entry's adsNeed, one more slot is unlocked here and in the profile. For example,
        // HeroCount 3, AdsCount 2 and adsNeed 2 at entry 3 give 4.
        if (heroCount >= heroSlotUnlockObjectArray.Length)
        {
            frameImage.sprite = frameSpriteArray[5];
            lockImage.gameObject.SetActive(false);
            button.enabled = false;
            avatarImage.gameObject.SetActive(false);
        }
        else if (id >= heroCount && StrategyGameData.Instance.profile.AdsCount>= heroSlotUnlockObjectArray[heroCount].adsNeed)
        {
            heroCount++;
            StrategyGameData.Instance.profile.HeroCount += 1;
        }

        lockImage.gameObject.SetActive(false);
        button.enabled = true;
        // characterId comes from GetCharacterId. For a cell with no hero, it still holds the last
        // value set on this object (0 at first), so a portrait is loaded here and then hidden by
        // the checks below.
        HeroLevel heroLevel = characterDataArray[characterId].heroLevel;
        string path = characterDataArray[characterId].profileSpritePath;
        avatarImage.sprite = Resources.Load<Sprite>(path);
        avatarImage.gameObject.SetActive(true);
        // Level0 to Level4 pick frames 0 to 4. Slot 5 (empty or locked) and slot 6 (recruit) are
        // used by the position checks below.
        switch (heroLevel)
        {
            case HeroLevel.Level0:
                frameImage.sprite = frameSpriteArray[0];
                backGroundImage.sprite = bgSprite;
                break;

            case HeroLevel.Level1:
                frameImage.sprite = frameSpriteArray[1];
                backGroundImage.sprite = bgSprite;
                break;

            case HeroLevel.Level2:
                frameImage.sprite = frameSpriteArray[2];
                backGroundImage.sprite = bgSprite;
                break;

            case HeroLevel.Level3:
                frameImage.sprite = frameSpriteArray[3];
                backGroundImage.sprite = bgSprite;
                break;

            case HeroLevel.Level4:
                frameImage.sprite = frameSpriteArray[4];
                backGroundImage.sprite = bgSprite;
                break;
        }

        frameImage.SetNativeSize();

        backGroundImage.SetNativeSize();
        avatarImage.SetNativeSize();


        // These checks run in order, and a later one wins. With 3 hired heroes and HeroCount 5,
        // cells 0 to 2 keep their portraits and cells 3 and 4 get the empty frame with the button
        // off. Cell 5 first matches the empty case and is then turned into the enabled recruit
        // cell. Cells 6 and up get the locked frame.
        if (this.id >= this.hadheroCount && this.id <= this.heroCount)
        {
            frameImage.sprite = frameSpriteArray[5];
            lockImage.gameObject.SetActive(false);
            button.enabled = false;
            avatarImage.gameObject.SetActive(false);
        }

        if (id > heroCount)
        {
            frameImage.sprite = frameSpriteArray[5];
            lockImage.gameObject.SetActive(true);
            button.enabled = false;
            avatarImage.gameObject.SetActive(false);
        }

        if (id == heroCount)
        {
            frameImage.sprite = frameSpriteArray[6];
            lockImage.gameObject.SetActive(false);
            button.enabled = true;
            avatarImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same result as taking employedHeroList[id].id when id is inside the list. Otherwise
    /// characterId is left unchanged.
    /// </summary>
    private void GetCharacterId()
    {
        for (int i = 0; i < employedHeroList.Count; i++)
        {
            if (i == id)
            {
                characterId = employedHeroList[i].id;
            }
        }
    }
}
