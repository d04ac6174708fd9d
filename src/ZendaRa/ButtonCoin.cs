/*
 * Wires a Unity button to spend one of two in-game currencies on a ZendaRaObject. Init sets the
 * button's label from the balance at that moment and replaces its click handlers. Each click
 * checks the live balance again. If there is enough, it deducts the cost, reports the purchase
 * through SDKStatistics and runs the caller's success callback. If not, it pushes a context onto
 * the ContextManager.
 */
namespace ZendaRa
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonCoin : MonoBehaviour
    {
        public Text coinText;

        private ZendaRaObject zendaRaObject;

        /// <summary>
        /// Only COIN and SLIVER get a click handler; any other type leaves the button with no
        /// listeners after Init.
        /// </summary>
        public void Init(ZendaRaObject zendaRaObject, BaseContext context, GameCashType type, Action successEvent)
        {
            this.zendaRaObject = zendaRaObject;
            Button button = base.GetComponent<Button>();
            // Without a Button component, Init returns after logging, so nothing is wired and no
            // label is set.
            if (button == null)
            {
                Debug.LogError("CoinButton 为空");
                return;
            }
            // The label shows the balance only at Init time and is not refreshed after clicks, so
            // callers must call Init again to update it.
            if (coinText != null)
            {
                if (type == GameCashType.COIN)
                {
                    if (StrategyGameData.Instance.profile.Gold >= zendaRaObject.goldNeed)
                    {
                        coinText.text = LTLocalization.GetText("103");
                    }
                    else
                    {
                        coinText.text = LTLocalization.GetText("104");
                    }
                }
                if (type == GameCashType.SLIVER)
                {
                    if (StrategyGameData.Instance.profile.Sliver >= zendaRaObject.sliverNeed)
                    {
                        coinText.text = LTLocalization.GetText("103");
                    }
                    else
                    {
                        coinText.text = LTLocalization.GetText("31");
                        // The silver shortfall redirect is swapped in only inside this coinText
                        // branch, so with no coinText the caller's context is pushed instead.
                        context = new BountyMissionContext();
                    }
                }
            }
            // Clearing listeners first keeps repeated Init calls from stacking handlers that would
            // each deduct the cost on one click.
            button.onClick.RemoveAllListeners();
            if (type == GameCashType.COIN)
            {
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    // The balance is checked again on click because it can change after Init. For
                    // example, with Gold 500 and goldNeed 300, the first click leaves 200 and the
                    // second pushes the context.
                    if (StrategyGameData.Instance.profile.Gold >= zendaRaObject.goldNeed)
                    {
                        // The currency is deducted even when successEvent is null, but statistics
                        // are reported only when a callback exists.
                        StrategyGameData.Instance.profile.Gold -= zendaRaObject.goldNeed;
                        if (successEvent != null)
                        {
                            //上报数据
                            SDKStatistics(zendaRaObject, type);

                            successEvent();
                        }
                    }
                    else
                    {
                        // On shortfall the handler deducts nothing and does not invoke the
                        // callback.
                        Singleton<ContextManager>.Instance.Push(context);
                    }
                });
            }
            else if (type == GameCashType.SLIVER)
            {
                button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Click);
                    if (StrategyGameData.Instance.profile.Sliver >= zendaRaObject.sliverNeed)
                    {
                        StrategyGameData.Instance.profile.Sliver -= zendaRaObject.sliverNeed;
                        if (successEvent != null)
                        {
                            //上报数据
                            SDKStatistics(zendaRaObject, type);

                            successEvent();
                        }
                    }
                    else
                    {
                        Singleton<ContextManager>.Instance.Push(context);
                    }
                });
            }
        }

        /// <summary>
        /// Logs one event per purchase with a count of 1, keyed by the object's kind and the
        /// currency. Kinds that have no case log nothing.
        /// </summary>
        void SDKStatistics(ZendaRaObject zendaRaObject, GameCashType type)
        {
            switch (zendaRaObject.objectType)
            {
                case ZendaRaObjectType.RECRUIT_REFRESH:
                    //招募刷新
                    if (type == GameCashType.COIN)
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.QISHUAXIN.ToString(), GAMESTATISCSTYPE.JINBI.ToString(), string.Empty, 1L);
                    }
                    else
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.QISHUAXIN.ToString(), GAMESTATISCSTYPE.YINBI.ToString(), string.Empty, 1L);
                    }
                    break;
                case ZendaRaObjectType.CHARACTER:
                    //购买武将
                    CharacterData chara = (CharacterData)zendaRaObject;
                    if (type == GameCashType.COIN)
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.MAIYINGXIONG.ToString(), GAMESTATISCSTYPE.JINBI.ToString(), chara.id.ToString(), 1L);
                    }
                    else
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.MAIYINGXIONG.ToString(), GAMESTATISCSTYPE.YINBI.ToString(), chara.id.ToString(), 1L);
                    }
                    break;

                case ZendaRaObjectType.RECRUIT_LEVEL_UP:
                    //招募升级
                    if (type == GameCashType.COIN)
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.QISHENGJI.ToString(), GAMESTATISCSTYPE.JINBI.ToString(), string.Empty, 1L);
                    }
                    else
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.QISHENGJI.ToString(), GAMESTATISCSTYPE.YINBI.ToString(), string.Empty, 1L);
                    }
                    break;
                case ZendaRaObjectType.SKILL_REPLACE:
                    //技能替换
                    if (type == GameCashType.COIN)
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGTIHUAN.ToString(), GAMESTATISCSTYPE.JINBI.ToString(), string.Empty, 1L);
                    }
                    else
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGTIHUAN.ToString(), GAMESTATISCSTYPE.YINBI.ToString(), string.Empty, 1L);
                    }
                    break;
                case ZendaRaObjectType.SKILL_SLOT_UNLOCK:
                    //解锁技能槽
                    if (type == GameCashType.COIN)
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGJIESUO.ToString(), GAMESTATISCSTYPE.JINBI.ToString(), string.Empty, 1L);
                    }
                    else
                    {
                        PluginManager.Instance.LogEvent(CONSUMETYPE.JINENGJIESUO.ToString(), GAMESTATISCSTYPE.YINBI.ToString(), string.Empty, 1L);
                    }
                    break;

                default:
                    //不处理
                    break;
            }
        }
    }
}
