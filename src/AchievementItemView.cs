/*
 * Renders one row of the achievement list and lets the player collect its gold reward. Each time
 * the row gets a list index, it binds to that entry in AchievementView's sorted achievementList.
 * It picks a tier icon and fills the progress bar against the threshold for the entry's current
 * Level. It then either enables the claim button, greys it out, or shows a finished badge.
 * Claiming pays the reward for the current Level into the profile's gold, advances the Level and
 * asks AchievementView to redraw its cells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

//成就单元格
public class AchievementItemView : MonoBehaviour {
    //私有
    private Image iconImage; //icon
    private Text titleText; //名称
    private Text describeText; //描述
    private Image barImage; //进度条图
    private Image barUpImage; //进度条
    private Text barText; //进度值
    private Button recieveButton; //领取按钮
    private Image recieveImage; //图片
    private Text recieveText; //领取文字
    private Text recievingText; //进行中文字
    /// <summary>
    /// Position in AchievementView.achievementList, not an achievement type; that list is sorted by
    /// Level, so the same id can point at a different achievement after a Refresh.
    /// </summary>
    private int id; //列表索引
    /// <summary>
    /// Integer value of the entry's aType; it is also used as an index into the config's
    /// achievementObjectArray and as an offset into the localisation keys.
    /// </summary>
    private int aTypeId; //成就类型
    /// <summary>
    /// Only meaningful inside the claim handler, where it is reloaded from the config before use.
    /// </summary>
    private int level; //等级
    private string path;

    /// <summary>
    /// The same list instance as AchievementView.achievementList, read again on every Init.
    /// </summary>
    private List<AchievementObject> achievementList; //成就列表

    /// <summary>
    /// Keeps Register from searching the children again and from adding a second click listener
    /// when the cell is rebound.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Caches child components by fixed hierarchy paths and wires the claim button; if a path is
    /// missing, Find returns null and the GetComponent call on it throws.
    /// </summary>
    private void Register()
    {
        if (isInit)
            return;

        iconImage = transform.Find("icon").GetComponent<Image>();
        titleText = transform.Find("title").GetComponent<Text>();
        describeText = transform.Find("describe").GetComponent<Text>();
        barImage = transform.Find("bar").GetComponent<Image>();
        barUpImage = transform.Find("bar/bar_up").GetComponent<Image>();
        barText = transform.Find("bar/Text").GetComponent<Text>();
        recieveButton = transform.Find("receive_button").GetComponent<Button>();
        recieveImage = transform.Find("receive").GetComponent<Image>();
        recieveText = transform.Find("receive_button/Text1").GetComponent<Text>();
        recievingText = transform.Find("receive_button/Text").GetComponent<Text>();

        // The handler reads id and aTypeId when clicked, so it acts on whatever entry the cell was
        // last bound to. It takes the Level from the config entry at index aTypeId, which requires
        // each config entry to sit at the index of its own aType.
        recieveButton.onClick.AddListener(delegate () {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CongratulationContext());
            // The reward paid is the one for the Level before the increment below: at Level 2 the
            // player receives rewardArray[2], and the entry then moves to Level 3.
            level = StrategyGameData.Instance.achievementConfig.achievementObjectArray[aTypeId].Level;
            CongratulationView.Instance.PushItem(
                string.Empty,
                Resources.Load<Sprite>("Texture/itemSprite/gold"),
                0,
                achievementList[id].rewardArray[level]);

            StrategyGameData.Instance.profile.Gold += achievementList[id].rewardArray[level];

            StrategyGameData.Instance.achievementConfig.achievementObjectArray[aTypeId].Level++;
            level++;
            // Assigning a member through the List indexer compiles only for a reference type, so
            // this writes the list's own object; level already holds the old Level plus one, so
            // this matches the config increment instead of adding a second step.
            achievementList[id].Level = level;

            // Redraws the cells without re-sorting; the list order changes only when
            // AchievementView.Refresh runs.
            AchievementView.Instance.ScrollRectRefresh();
        });

        isInit = true;
    }

    /// <summary>
    /// Binds the cell to a list row and can run many times on the same cell, so each branch of Init
    /// sets the views it shows instead of relying on earlier state.
    /// </summary>
    public void ScrollCellIndex(int index)
    {
        id = index;
        Init();
    }

    private void Init()
    {
        Register();
        // Indexed 0 to 2 below, so the array needs at least three sprites.
        Sprite[] iconSprite = ZendaRaData.Instance.UISpriteArray.achievementSpriteArray;

        achievementList = AchievementView.Instance.achievementList;
        aTypeId = GetAchievementType();

        // tierThird splits the thresholds into three icon tiers: with 6 thresholds it is 2, so
        // Levels 0–1 use icon 0, Levels 2–3 icon 1 and Levels 4–5 icon 2. Fewer than 3 thresholds
        // take the simpler branch without a progress bar.
        int tierCount = achievementList[id].valueArray.Length;
        float tierThird = tierCount / 3f;

        if (tierThird >= 1)
        {
            // A Level at or past the last threshold means every tier has been claimed, so the row
            // shows the finished badge and hides the claim button.
            if(achievementList[id].Level >= achievementList[id].valueArray.Length)
            {
                #region 处理根据语种资源适配图片的部分

                // Chinese uses the cn sprite folder; every other language falls back to en.
                switch (LTLocalization.LanguageType)
                {
                    case LanguageType.CN:
                        recieveImage.gameObject.SetActive(true);
                        path = "Texture/LanguageProfile/cn/" + "icon-finished";
                        recieveImage.sprite = Resources.Load<Sprite>(path);
                        break;
                    default:
                        recieveImage.gameObject.SetActive(true);
                        path = "Texture/LanguageProfile/en/" + "icon-finished";
                        recieveImage.sprite = Resources.Load<Sprite>(path);
                        break;
                }


                #endregion
             
                recieveButton.gameObject.SetActive(false);
                iconImage.sprite = iconSprite[2];
                barImage.gameObject.SetActive(true);
                // The bar stays visible against the final threshold: with AchieveCount 120 and a
                // last threshold of 100, fillAmount is set to 1.2, which Image clamps to 1, while
                // the text reads 120/100.
                barUpImage.fillAmount = (float)achievementList[id].AchieveCount / (float)achievementList[id].valueArray[achievementList[id].valueArray.Length - 1];
                barText.text = achievementList[id].AchieveCount + "/" + achievementList[id].valueArray[achievementList[id].valueArray.Length - 1];
                // The keys are built by integer addition before conversion to string, so aTypeId 3
                // gives the keys "185" and "255".
                titleText.text = LTLocalization.GetText(182 + aTypeId + "");
                describeText.text = LTLocalization.GetText(252 + aTypeId + "");
            }
            else
            {
                recieveImage.gameObject.SetActive(false);
                recieveButton.gameObject.SetActive(true);
                if (achievementList[id].Level >= tierThird && achievementList[id].Level < tierThird * 2)
                {
                    iconImage.sprite = iconSprite[1];
                }
                else if (achievementList[id].Level >= tierThird * 2)
                {
                    iconImage.sprite = iconSprite[2];
                }
                else
                {
                    iconImage.sprite = iconSprite[0];
                }
                barImage.gameObject.SetActive(true);
                // Keeps valueArray[Level] in range for the lines below.
                if (achievementList[id].Level >= achievementList[id].valueArray.Length)
                {
                    achievementList[id].Level = achievementList[id].valueArray.Length - 1;
                }
                // Progress is measured against the threshold for the current Level: AchieveCount 7
                // with valueArray[Level] 10 fills 0.7 and shows 7/10.
                barUpImage.fillAmount = (float)achievementList[id].AchieveCount / (float)achievementList[id].valueArray[achievementList[id].Level];
                barText.text = achievementList[id].AchieveCount + "/" + achievementList[id].valueArray[achievementList[id].Level];
                // Reaching the threshold makes the reward claimable: the button is enabled,
                // un-greyed and shows the claim label. Below the threshold the button stays
                // visible but is disabled and greyed, with the in-progress label.
                if (achievementList[id].AchieveCount >= achievementList[id].valueArray[achievementList[id].Level])
                {
                    recieveButton.gameObject.SetActive(true);
                    recieveText.gameObject.SetActive(true);
                    recievingText.gameObject.SetActive(false);
                    recieveButton.enabled = true;

                    UTools.GrayImage(recieveButton.transform, false);
                }
                else
                {
                    recieveButton.gameObject.SetActive(true);
                    recieveText.gameObject.SetActive(false);
                    recievingText.gameObject.SetActive(true);
                    recieveButton.enabled = false;
                    UTools.GrayImage(recieveButton.transform, true);
                }
                titleText.text = LTLocalization.GetText(182 + aTypeId + "");
                describeText.text = LTLocalization.GetText(252 + aTypeId + "");
            }
        }
        else
        {
            // With fewer than 3 thresholds the entry is finished once Level reaches the array
            // length; an empty valueArray always lands here, because Level >= 0 holds.
            if (achievementList[id].Level >= achievementList[id].valueArray.Length)
            {
                #region 处理根据语种资源适配图片的部分

                switch (LTLocalization.LanguageType)
                {
                    case LanguageType.CN:
                        recieveImage.gameObject.SetActive(true);
                        path = "Texture/LanguageProfile/cn/" + "icon-finished";
                        recieveImage.sprite = Resources.Load<Sprite>(path);
                        break;
                    default:
                        recieveImage.gameObject.SetActive(true);
                        path = "Texture/LanguageProfile/en/" + "icon-finished";
                        recieveImage.sprite = Resources.Load<Sprite>(path);
                        break;
                }
                #endregion

               

                recieveButton.gameObject.SetActive(false);
                iconImage.sprite = iconSprite[2];
                barImage.gameObject.SetActive(false);
				// Writes a fixed Level of 101 to the config entry at index aTypeId; Refresh's
				// ascending sort then places that entry after every entry with a lower Level.
				StrategyGameData.Instance.achievementConfig.achievementObjectArray[aTypeId].Level = 101;
                titleText.text = LTLocalization.GetText(182 + aTypeId + "");
                describeText.text = LTLocalization.GetText(252 + aTypeId + "");
            }
            else
            {
                recieveImage.gameObject.SetActive(false);
                recieveButton.gameObject.SetActive(true);
                if (achievementList[id].Level >= achievementList[id].valueArray[0])
                {
                    iconImage.sprite = iconSprite[2];
                }
                else
                {
                    iconImage.sprite = iconSprite[0];
                }
                // This branch has no progress bar, and whether the reward can be claimed depends
                // only on AchieveCount against valueArray[0], whatever the Level.
                barImage.gameObject.SetActive(false);
                if (achievementList[id].AchieveCount >= achievementList[id].valueArray[0])
                {
                    recieveButton.gameObject.SetActive(true);
                    recieveText.gameObject.SetActive(true);
                    recievingText.gameObject.SetActive(false);
                    recieveButton.enabled = true;
                     UTools.GrayImage(recieveButton.transform, false);
                }
                else
                {
                    recieveButton.gameObject.SetActive(true);
                    recieveText.gameObject.SetActive(false);
                    recievingText.gameObject.SetActive(true);
                    recieveButton.enabled = false;

                    UTools.GrayImage(recieveButton.transform, true);
                }
                titleText.text = LTLocalization.GetText(182 + aTypeId + "");
                describeText.text = LTLocalization.GetText(252 + aTypeId + "");
            }
        }
    }

    /// <summary>
    /// 通过id获取所在成就类型在列表中的序列
    /// </summary>
    private int GetAchievementType()
    {
        // Casts the aType enum to its underlying int.
        return (int)(achievementList[id].aType);
    }
}
