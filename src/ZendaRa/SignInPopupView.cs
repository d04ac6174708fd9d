/*
 * Runs a seven-slot daily sign-in popup. InitOnce finds the slot, button and label objects and
 * wires the return and claim handlers. OnEnter reads the DailyGift claim timer to mark claimed,
 * next and later slots and to decide whether a claim is allowed. The claim handler pays out either
 * a character (slot index 1 on the first cycle) or coins, and MoveToNextDay then records the
 * claim. OnResume ticks today's slot when the congratulation popup closes, and a persisted
 * SecondClaim flag, set once a full cycle is reached, turns slot 1 into a coin reward from then
 * on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class SignInPopupView : BaseView
    {
        private Button returnButton;
        private Button claimButton;
        /// <summary>
        /// Filled in OnEnter with the seven day fields in order, so index i is the slot for day
        /// i+1; OnResume indexes it with today.
        /// </summary>
        private Transform[] daysTransformArray;
        /// <summary>
        /// day0Transform to day6Transform hold the objects named bg/day1 to bg/day7, so the
        /// zero-based field names are one lower than the one-based object names.
        /// </summary>
        private Transform day0Transform;
        private Transform day1Transform;
        private Transform day2Transform;
        private Transform day3Transform;
        private Transform day4Transform;
        private Transform day5Transform;
        private Transform day6Transform;
        private Transform bgTransform;
        /// <summary>
        /// Cycle length, used for the modulo on claim periods, the size of daysTransformArray and
        /// the slot loop, so dailyGiftInfoArray and the day fields must cover this many entries.
        /// </summary>
        private int maxDailyGiftDay = 7;
        /// <summary>
        /// Raw period count from the timer, stored only when a claim is possible.
        /// </summary>
        private int continuePeriods;
        /// <summary>
        /// Slot index to claim, (continuePeriods + 1) % maxDailyGiftDay, set only in OnEnter when
        /// the timer is ready; for example, 8 periods gives today 2.
        /// </summary>
        private int today;
        private ClaimTimerObject claimTimer;
        private int isSecondClaim;//  1 = ture  ..........0=false
        private CharacterData[] characterDataArray;
        private DailyGiftInfo[] dailyGiftInfoArray;
        private Text claimText;
        private string cnFontPath;
        private string enFontPath;
        /// <summary>
        /// Read once in InitOnce and used by SetClaimText for every later label update.
        /// </summary>
        private LanguageType languageType;
        /// <summary>
        /// Resolves children by path, and a missing path throws when GetComponent is called on the
        /// null result. It then registers both click handlers.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();
            returnButton = transform.Find("return").GetComponent<Button>();
            claimButton = transform.Find("bg/claim").GetComponent<Button>();
            day0Transform = transform.Find("bg/day1");
            day1Transform = transform.Find("bg/day2");
            day2Transform = transform.Find("bg/day3");
            day3Transform = transform.Find("bg/day4");
            day4Transform = transform.Find("bg/day5");
            day5Transform = transform.Find("bg/day6");
            day6Transform = transform.Find("bg/day7");
            bgTransform = transform.Find("bg");
            claimText = transform.Find("bg/claim/Text").GetComponent<Text>();
            cnFontPath = "Font/btncn/btncn";
            enFontPath = "Font/btn_green/btn_green";
            languageType = LTLocalization.LanguageType;
            returnButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // Pops this popup's context off the ContextManager stack without claiming
                // anything.
                ContextManager.Instance.Pop();
            });
            claimButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // The character reward applies only to slot index 1 during the first cycle; after
                // SecondClaim is set, slot 1 pays coins like every other slot.
                if (today == 1 && isSecondClaim != 1)
                {
                    // With a full backpack the recruiting-slot screen opens instead and nothing is
                    // claimed, so the button stays enabled for another try.
                    if(BuyPropConfirm.BackPackisFull())
                    {
                       Singleton<ContextManager>.Instance.Push(new RecruitingSlotContext());
                    }
                    else
                    {
                        // The first character flagged fromActivity is employed with one
                        // congratulation and one Claim.
                        for (int i = 0; i < characterDataArray.Length; i++)
                        {
                            // If no character has fromActivity set, the loop ends with no reward,
                            // no timer claim, and the button still enabled.
                            if (characterDataArray[i].fromActivity == true)
                            {
                                characterDataArray[i].Employ = true;
                                ContextManager.Instance.Push(new CongratulationContext());
                                CongratulationView.Instance.PushItem(characterDataArray[i].name, Resources.Load<Sprite>(characterDataArray[i].profileSpritePath), 0, 1, true);
                                // The claim is recorded only after the reward is granted, and
                                // disabling the button both blocks a second claim and tells
                                // OnResume to tick the slot.
                                MoveToNextDay(continuePeriods);
                                claimButton.enabled = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // today indexes dailyGiftInfoArray, which needs at least maxDailyGiftDay
                    // entries; today is only set in OnEnter when the timer is ready.
                    StrategyGameData.Instance.profile.Sliver += dailyGiftInfoArray[today].coinCount;
                    // The coin amount just added to profile.Sliver is shown in the congratulation
                    // popup with the silver item sprite.
                    ContextManager.Instance.Push(new CongratulationContext());
                    CongratulationView.Instance.PushItem(string.Empty, Resources.Load<Sprite>("Texture/itemSprite/slivery"), 0, dailyGiftInfoArray[today].coinCount, true);
                    MoveToNextDay(continuePeriods);
                    claimButton.enabled = false;
                }
            });
        }

        /// <summary>
        /// Rebuilds the popup every time it opens from the DailyGift timer and the SecondClaim
        /// flag, overwriting each slot's check, frame and coin text from the earlier visit.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            // Aspect ratios under 1.46 (iPad-like screens) shrink the background to 90%.
            //ipad缩放
            if(ZendaRa.Utility.DeviceAspect < 1.46f)
            {
                bgTransform.localScale = Vector3.one * 0.9f;
            }
            else
            {
                bgTransform.localScale = Vector3.one;
            }

            daysTransformArray = new Transform[maxDailyGiftDay];
            daysTransformArray[0] = day0Transform;
            daysTransformArray[1] = day1Transform;
            daysTransformArray[2] = day2Transform;
            daysTransformArray[3] = day3Transform;
            daysTransformArray[4] = day4Transform;
            daysTransformArray[5] = day5Transform;
            daysTransformArray[6] = day6Transform;
            characterDataArray = StrategyGameData.Instance.characterDataArray;
            ClaimTimerObject _claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.DailyGift);
            _claimTimer.Refresh();
            int lastClaimedDay;
            lastClaimedDay = _claimTimer.ContinuePeriods;
            // Example: 9 periods gives 2, so slots 0 to 2 show as claimed and slot 3 is
            // highlighted.
            lastClaimedDay %= maxDailyGiftDay;  //显示最初7天

            // A remainder of 6 (such as 6 or 13 periods) resets the display so every slot looks
            // unclaimed and slot 0 is highlighted. It also stores in PlayerPrefs that the first
            // cycle is done.
            if (lastClaimedDay >= 6)
            {
                lastClaimedDay = -1;
                PlayerPrefs.SetInt("SecondClaim", 1);
            }
            // GetInt returns 0 when the key was never set, so a new player gets the character
            // reward on slot 1.
            isSecondClaim = PlayerPrefs.GetInt("SecondClaim");

            dailyGiftInfoArray = ZendaRaData.Instance.DailyGiftInfoArray;
            for (int i = 0; i < maxDailyGiftDay; i++)
            {
                DailyGiftInfo dailyGift = dailyGiftInfoArray[i];
                // From the second cycle on, slot 1 swaps its character picture for the gold icon
                // and coin count.
                if (i == 1 && isSecondClaim == 1)
                {
                    daysTransformArray[i].Find("character").gameObject.SetActive(false);
                    daysTransformArray[i].Find("gold").gameObject.SetActive(true);
                    daysTransformArray[i].Find("goldText").gameObject.SetActive(true);
                    daysTransformArray[i].Find("goldText").GetComponent<Text>().text = dailyGift.coinCount.ToString();
                }
                // Days up to lastClaimedDay are already claimed: check shown, highlight frame
                // hidden.
                if (i <= lastClaimedDay)
                {
                    daysTransformArray[i].Find("check").gameObject.SetActive(true);
                    daysTransformArray[i].Find("frame").gameObject.SetActive(false);
                    daysTransformArray[i].Find("goldText").GetComponent<Text>().text = dailyGift.coinCount.ToString();
                }
                else if (i == lastClaimedDay + 1)
                {
                    daysTransformArray[i].Find("check").gameObject.SetActive(false);
                    // The highlighted next slot ungrays the claim button and uses key 26 at full
                    // size; the readiness check below can still gray it again.
                    UTools.GrayImage(claimButton.transform, false);
                    SetClaimText("26", false);
                    // Slot 1 in later cycles shows no highlight frame even when it is the next
                    // slot.
                    if (i == 1 && isSecondClaim == 1)
                    {
                        daysTransformArray[i].Find("frame").gameObject.SetActive(false);
                        daysTransformArray[i].Find("goldText").GetComponent<Text>().text = dailyGift.coinCount.ToString();
                    }
                    else
                    {
                        daysTransformArray[i].Find("frame").gameObject.SetActive(true);
                        daysTransformArray[i].Find("goldText").GetComponent<Text>().text = dailyGift.coinCount.ToString();
                    }

                }
                else
                {
                    daysTransformArray[i].Find("check").gameObject.SetActive(false);
                    daysTransformArray[i].Find("frame").gameObject.SetActive(false);
                    daysTransformArray[i].Find("goldText").GetComponent<Text>().text = dailyGift.coinCount.ToString();
                }
            }
            // Until the timer is ready, the button is grayed, disabled and relabelled, and today
            // and continuePeriods keep their earlier values, so the claim handler cannot run with
            // them.
            if(_claimTimer.IsReady == false)
            {
                UTools.GrayImage(claimButton.transform,true);
                claimButton.enabled = false;
                SetClaimText("392", true);
                return;
            }
            claimButton.enabled = true;
            continuePeriods = _claimTimer.ContinuePeriods;
            today = (continuePeriods + 1) % maxDailyGiftDay; 
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            // On return from the congratulation popup, today's slot is marked as claimed. After the
            // full-backpack detour the button is still enabled, as nothing was claimed.
            daysTransformArray[today].Find("check").gameObject.SetActive(!claimButton.enabled);
        }
        
        /// <summary>
        /// Grays the button, switches to the shrunk key 392 label, then records the claim on the
        /// DailyGift timer.
        /// </summary>
        void MoveToNextDay(int currentDay)
        {
            ClaimTimerObject _claimTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.DailyGift);             
            UTools.GrayImage(claimButton.transform, true);
            SetClaimText("392", true);
            _claimTimer.Claim();
        }

        /// <summary>
        /// Sets the claim label from a localization key. English and Chinese also force white text
        /// and their own font, only English applies the 0.8 shrink, and other languages change just
        /// the text.
        /// </summary>
        void SetClaimText(string textKey, bool shrinkEnglish)
        {
            switch (languageType)
            {
                case LanguageType.EN:
                    claimText.color = Color.white;
                    claimText.font = Resources.Load<Font>(enFontPath);
                    claimText.text = LTLocalization.GetText(textKey);
                    claimText.transform.localScale = Vector3.one * (shrinkEnglish ? 0.8f : 1f);
                    break;
                case LanguageType.CN:
                    claimText.color = Color.white;
                    claimText.font = Resources.Load<Font>(cnFontPath);
                    claimText.text = LTLocalization.GetText(textKey);
                    break;
                default:
                    claimText.text = LTLocalization.GetText(textKey);
                    break;
            }
        }
    }
}
