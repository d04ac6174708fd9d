/*
 * One recycled cell of the team list's looping scroll view. For its Index it asks
 * TeamManagerView.Instance what the row is, then sets visibility, sprites and the click action.
 * The checks run in order: plus box, lock box, empty slot, then a hero. A plus box shows ad
 * progress toward unlocking a slot, and its click opens the recruiting-slot screen or, once enough
 * ads are counted, raises HeroCount and refreshes the list. An employed hero gets a level-based
 * frame and opens its info. A non-employed hero is drawn with a grey material and has no click
 * action. Awake caches the children, shared sprite arrays and slot config.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class TeamItemManager : LoopScrollRectItem
    {
        private Button heroView;
        private Image BG;
        private Image character;
        private Image box;
        private Image icon;
        private GameObject video;
        private GameObject lockObject;
        private GameObject levelGO;
        private Text level;
        private Image bar_up;
        private Text text_ads;
        private TeamManagerView teamManagerView;
        private DisplayUISprite UISprites;
        private Sprite[] frameSprite;
        private Sprite[] bgSprite;
        private Sprite[] heroTypeSprite;
        private CharacterData characterData;
        private int heroIndex;
        private HeroType heroType;
        private bool employed;
        private int heroLevel;
        /// <summary>
        /// Zero-based level; the label shows Lv + 1.
        /// </summary>
        private int Lv;
        private int publicAdsCount;
        private int adsNeed;
        /// <summary>
        /// Slot unlock config. Each entry's adsNeed is read at this cell's Index.
        /// </summary>
        HeroSlotUnlockObject[] slotArray;
        /// <summary>
        /// Grey material owned by this cell. Awake creates it and OnDestroy destroys it; it is
        /// applied only to heroes that are not employed.
        /// </summary>
        private Material material;
        void Awake()
        {
           
            heroView = GetComponent<Button>();
            BG = transform.Find("BG").GetComponent<Image>();
            character = transform.Find("Character").GetComponent<Image>();
            box = transform.Find("Box").GetComponent<Image>();
            icon = transform.Find("Icon").GetComponent<Image>();
            video = transform.Find("Video").gameObject;
            lockObject = transform.Find("Lock").gameObject;
            levelGO = transform.Find("Level").gameObject;
            level = transform.Find("Level/Text").GetComponent<Text>();
            bar_up = transform.Find("Video/bar_down/bar_up").GetComponent<Image>();
            text_ads = transform.Find("Video/Text_ads").GetComponent<Text>();
            UISprites = ZendaRaData.Instance.UISpriteArray;
            frameSprite = UISprites.frameSpriteArray;
            bgSprite = UISprites.bgSpriteArray;
            heroTypeSprite = UISprites.heroTypeSpriteArray;
            slotArray = StrategyGameData.Instance.heroSlotUnlockConfig.heroSlotUnlockObjectArray;
            // Each cell builds its own Material instance, which is why OnDestroy has to destroy
            // it.
            material = new Material(Shader.Find("UIs/DefaultGray"));
        }
        void RefreshData()
        {
            // The lookup returns null for the empty, plus and lock rows. In that case none of the
            // fields below are updated and they keep the values of the cell's previous Index.
            characterData = TeamManagerView.Instance.GetCharacterByIndex(Index);
            if (characterData != null)
            {
                heroType = characterData.heroType;
                employed = characterData.Employ;
                heroLevel = (int)characterData.heroLevel;
                Lv = characterData.Level;
                publicAdsCount = StrategyGameData.Instance.profile.AdsCount;
                // Indices past the slot config keep the previous adsNeed.
                if (Index < slotArray.Length)
                {
                    adsNeed = slotArray[Index].adsNeed;
                }
            }
        }
    
        /// <summary>
        /// base.Init runs first because InitView reads Index.
        /// </summary>
        public override void Init(int index) 
        {
            base.Init(index);
            InitView();
          
        }

        public void InitView()
        {
            RefreshData();
            // The order of these checks matters. Empty, plus and lock rows all have null
            // characterData, so the slot checks must run before the hero branch.
            if (TeamManagerView.Instance.isPlusBox(Index))
            {
                video.SetActive(true);
                lockObject.SetActive(false);
                character.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                levelGO.gameObject.SetActive(false);
                // Each branch clears the listeners before adding its own, so a recycled cell never
                // keeps handlers from an earlier row.
                heroView.onClick.RemoveAllListeners();
                heroView.onClick.AddListener(delegate ()
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                });
                // Entry 6 of the bg and frame arrays is the shared look for plus, lock and empty
                // slots.
                BG.sprite = bgSprite[6];
                box.sprite = frameSprite[6];

                // These values are recomputed here because RefreshData only sets them when a hero
                // is found, and a plus row has none.
                publicAdsCount = StrategyGameData.Instance.profile.AdsCount;
                if (Index < slotArray.Length)
                {
                    adsNeed = slotArray[Index].adsNeed;
                }
                // Example: with 3 ads counted out of 5 needed, the bar fills to 0.6 and the text
                // reads 3/5.
                bar_up.fillAmount = ((float)publicAdsCount)  / adsNeed;
                text_ads.text = publicAdsCount + "/" + adsNeed;
                // Once enough ads are counted, the recruiting-slot handler is replaced. Clicking
                // then adds one to HeroCount, and Refresh rebuilds the list so the plus box moves
                // one row down.
                if (publicAdsCount >= adsNeed)
                {
                    heroView.onClick.RemoveAllListeners();
                    heroView.onClick.AddListener(delegate ()
                    {
                        AudioManager.Instance.PlayTone(ToneType.UI_Click);
                        StrategyGameData.Instance.profile.HeroCount++;

                        TeamManagerView.Instance.Refresh();
                    });

                }
              
            }
            else if (TeamManagerView.Instance.isLockBox(Index))
            {
                lockObject.SetActive(true);
                video.SetActive(false);
                character.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                levelGO.gameObject.SetActive(false);
                BG.sprite = bgSprite[6];
                box.sprite = frameSprite[6];

                heroView.onClick.RemoveAllListeners();
               
            }
            else if (TeamManagerView.Instance.isEmptyBox(Index))
            {
                lockObject.SetActive(false);
                video.SetActive(false);
                character.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                levelGO.gameObject.SetActive(false);
                BG.sprite = bgSprite[6];
                box.sprite = frameSprite[6];
                heroView.onClick.RemoveAllListeners();
            }
            else if (characterData != null)
            {
                if (employed)
                {
                    video.SetActive(false);
                    lockObject.SetActive(false);
                    character.gameObject.SetActive(true);
                    icon.gameObject.SetActive(true);
                    levelGO.gameObject.SetActive(true);
                    // heroLevel indexes the bg and frame arrays directly. Entry 5 is the
                    // non-employed look and entry 6 the slot look.
                    BG.sprite = bgSprite[heroLevel];
                    box.sprite = frameSprite[heroLevel];
                    icon.sprite = heroTypeSprite[(int)heroType];
                    character.sprite = Resources.Load<Sprite>(characterData.halfBodySpritePath);
                    character.material = null;
                    level.text = (Lv + 1) + "";
                    heroView.onClick.RemoveAllListeners();
                    // The handler reads the characterData field when clicked, so it opens
                    // whichever hero this cell holds at that moment.
                    heroView.onClick.AddListener(delegate ()
                    {
                        AudioManager.Instance.PlayTone(ToneType.UI_Click);
                        Singleton<ContextManager>.Instance.Push(new CharacterInfoContext(characterData));
                    });

                }
                else
                {
                    video.SetActive(false);
                    lockObject.SetActive(false);
                    character.gameObject.SetActive(true);
                    icon.gameObject.SetActive(false);
                    levelGO.gameObject.SetActive(false);
                    BG.sprite = bgSprite[5];
                    box.sprite = frameSprite[5];
                    character.sprite = Resources.Load<Sprite>(characterData.halfBodySpritePath);
                    // The grey material marks the hero as not employed. Employed heroes reset it
                    // to null above because the cell may be reused.
                    character.material = material;
                    heroView.onClick.RemoveAllListeners();
                }
            }
            // Runs after every branch so the frame matches the native size of whichever sprite was
            // chosen.
            box.SetNativeSize();
        }

        void OnDestroy()
        {
            Destroy(material);
        }
    }
}
