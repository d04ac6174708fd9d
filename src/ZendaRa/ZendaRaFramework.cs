/*
 * Persistent singleton that boots the game and reports the result through loadEvent. Awake
 * registers Instance and caps the frame rate, and Create swaps any existing instance for a fresh
 * copy of a prefab. Start launches DoInitFramework, which runs over several frames. It loads each
 * listed data asset, fetches a server timestamp under a 20-second timeout, and sets the
 * TimeManager clock from the server or the device. It then attaches the manager components. The
 * rate-us and notification flags are mirrored in PlayerPrefs, and InitGlobalValue reads
 * ClaimTimerHelper.Instance, whose component this class adds only at the end of a successful
 * DoInitFramework.
 */
using UnityEngine;
using ChartboostSDK;
using System;
using System.Collections;

namespace ZendaRa
{
    /// <summary>
    /// XJGame框架
    /// </summary>
    public class ZendaRaFramework : MonoBehaviour
    {   //---常數值---//
        /// <summary>
        /// Compared against summed Time.deltaTime, so the limit is counted in scaled game time,
        /// frame by frame.
        /// </summary>
        private const int NETWORK_TIMEOUT = 20;

        //---靜態參數---//
        public static string KEY_ALLOW_RATE_US = "allow_rate_us";

        //---靜態變數---//
        public static ZendaRaFramework Instance;
        

        //---公開變數---//
        public static bool ClearData = false; // 清除所有存檔

        /// <summary>
        /// Loaded in array order by DoInitFramework before any network call.
        /// </summary>
        public string[] gameDataToLoad; // 遊戲資料檔

        private bool allowRateusPopup;

        /// <summary>
        /// The setter stores 1 or 0 before updating the cached field, so the choice outlives a
        /// restart.
        /// </summary>
        public bool AllowRateusPopup
        {
            get
            {
                return allowRateusPopup;
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 0);
                }
                allowRateusPopup = value;
            }

        }
        /// <summary>
        /// Cached copy of the "notification" PlayerPrefs entry, filled by InitNotificationStatus.
        /// </summary>
        private bool notificationSwitch;

        //---事件處理---//
        public Action<LoadEvenetType> loadEvent;// 框架載入結果事件

        //--建構子 解構子等--//
        private void Awake()
        {
            // The last object to wake becomes Instance, and Create destroys the previous one so
            // that only one copy persists.
            Instance = this;
            DontDestroyOnLoad(gameObject);

            Application.targetFrameRate = 30; // 幀速率目小一點，盡量降低耗電量，行動裝置不是神來機
        }

        /// <summary>
        /// 建立框架
        /// </summary>
        /// <param name="path">預設路徑</param>
        /// <returns></returns>
        public static ZendaRaFramework Create(string path)
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
                // Destroy takes effect at the end of the frame, so the reference is cleared now,
                // and the new object's Awake, which runs during Instantiate for an active prefab,
                // sets it again.
                Instance = null;
            }

            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject frameworkObject = Instantiate(prefab);
            DontDestroyOnLoad(frameworkObject);
            // Returns null if the prefab at path has no ZendaRaFramework component.
            return frameworkObject.GetComponent<ZendaRaFramework>();
        }

        void Start()
        {
            // Results arrive only through loadEvent, so handlers must be attached before Start
            // runs, for example right after Create.
            StartCoroutine(DoInitFramework());

            // Width over height: 1920x1080 gives about 1.78, and 1080x1920 gives 0.5625.
            Utility.DeviceAspect = (float)Screen.width / (float)Screen.height;

            
        }

        /**
         * 初始化全域變數
         * Initial global variables
         * */
        public void InitGlobalValue()
        {
            InitNotificationStatus();
            //立即好評彈窗是否啟用開關
            if (!PlayerPrefs.HasKey(KEY_ALLOW_RATE_US))
            {
                // On the first launch the rate-us popup defaults to allowed.
                PlayerPrefs.SetInt(KEY_ALLOW_RATE_US, 1);
            }
            int allowRateUS = PlayerPrefs.GetInt(KEY_ALLOW_RATE_US);
            // A stored 0 forces the popup off. Any other value turns it on only when the daily
            // gift has ContinuePeriods of at least 4, so 3 leaves the field as it was (false by
            // default) and 4 sets it true.
            if (allowRateUS == 0)
            {
                allowRateusPopup = false;
            }
            else
            {
                ClaimTimerObject dailyGiftTimer = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.DailyGift);
                //免費獎勵開啟次數
                if (dailyGiftTimer.ContinuePeriods >= 4)
                {
                    allowRateusPopup = true;
                }
            }


        }

        public bool NotificationSwitch
        {
            get
            {
                return notificationSwitch;
            }
            set
            {
                notificationSwitch = value;
                if (notificationSwitch)
                {
                    // The field is updated first, then persisted as 1 or 0.
                    PlayerPrefs.SetInt("notification", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("notification", 0);
                }
            }
        }

        private void InitNotificationStatus()
        {
            // On the first run 1 is stored. Later runs treat any nonzero stored value as on.
            if (!PlayerPrefs.HasKey("notification"))
            {
                PlayerPrefs.SetInt("notification", 1);
                notificationSwitch = true;
            }
            else
            {
                notificationSwitch = PlayerPrefs.GetInt("notification") == 0 ? false : true;
            }
        }

        /// <summary>
        /// 初始化數據
        /// </summary>
        /// <returns></returns>
        private IEnumerator DoInitFramework()
        {
            //預先釋放沒用到的資源
            Resources.UnloadUnusedAssets();
            //掃描遊戲資料檔
            foreach (string path in gameDataToLoad)
            {
                //讀取資料檔
                var request = Resources.LoadAsync(path);
                // Yielding the request suspends the coroutine until the asset load completes.
                yield return request;

                // Every path must load a WriteableScriptableObject, since a failed load or another
                // type leaves dataAsset null and stops the coroutine.
                WriteableScriptableObject dataAsset = request.asset as WriteableScriptableObject;
                dataAsset.Init();
            }

            // 先取得timestamp，與server時間對齊
              
            float networkTimer = 0;
            bool timeOut = false;

            // 先new出TimeManager，以免service崩潰時，global參照不到時間機器
            TimeManager timeManager = gameObject.AddComponent<TimeManager>();
            //設定Timestamp
            var timeRequest = WebServerConnecter.Instance.GetTimeStamp();
            // Polls once per frame. The check comes before the increment, so at the 30 fps target
            // the loop gives up after roughly 600 frames.
            while (!timeRequest.isDone)
            {
                if (networkTimer > NETWORK_TIMEOUT)
                {
                    timeOut = true; // 超過20秒，Timeout
                    break;
                }
                networkTimer += Time.deltaTime;
                yield return null; // 等到下一frame
            }

            if(timeOut)
            {
                // Each exit path disposes the request before reporting.
                timeRequest.Dispose();
                // 回報載入結果
                if (loadEvent != null)
                {
                    // With no subscriber this failure is silent: the coroutine stops and none of
                    // the later manager components are added.
                    loadEvent(LoadEvenetType.NETWORK_TIMEOUT);
                }
                //連線timeout要終止遊戲，之後動作不需執行
                yield break;
            }
            // An empty body counts as a server error, just like a reported error.
            if(!string.IsNullOrEmpty(timeRequest.error) || string.IsNullOrEmpty(timeRequest.text))
            {
                timeRequest.Dispose();
                // 回報載入結果
                if (loadEvent != null)
                {
                    loadEvent(LoadEvenetType.SERVER_ERROR);
                }
                //連線錯誤要終止遊戲，之後動作不需執行
                yield break;
            }
            // 取得timestamp
            var timeModel = JsonUtility.FromJson<WebDataModel.TimestampModel>(timeRequest.text);
            timeRequest.Dispose();
            // A parsed reply whose status is false falls back to the device clock instead of
            // aborting.
            if(timeModel.status)
            {
                timeManager.TimeStamp = timeModel.time;
            }
            // 連線異常 timestamp直接拿device的時間用
            else
            {
                // Seconds between the local DateTime.Now and TimeManager.TimeZeroPoint.
                // Convert.ToInt32 rounds the double and throws OverflowException outside the int
                // range.
                timeManager.TimeStamp = Convert.ToInt32((DateTime.Now - TimeManager.TimeZeroPoint).TotalSeconds);
            }

            // These are attached only after a usable timestamp, so after a timeout or server error
            // none of them exist.
            gameObject.AddComponent<AudioManager>();
            gameObject.AddComponent<ParticleManager>();
            gameObject.AddComponent<ClaimTimerHelper>();
            gameObject.AddComponent<SMSceneManager>();
            gameObject.AddComponent<PluginManager>();
            gameObject.AddComponent<Chartboost>();

            // SUCCESS is raised only after every component above is attached.
            if (loadEvent != null)
            {
                // 回報載入結果
                loadEvent(LoadEvenetType.SUCCESS);
            }
        }
    }
}
