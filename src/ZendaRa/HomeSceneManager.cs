/*
 * Sets up the home scene by initialising the context and UI managers, measuring the camera's
 * visible width in world units, spawning the player's team as patrolling characters and the
 * recruit candidates, then showing the home view and pushing the main menu context. Two lists hold
 * each view's characters, and EnterHomeView and EnterJailView swap the backgrounds and toggle
 * those objects. Candidate ids live in StrategyGameData's recruit config, so a stored list is
 * reused and a new one is drawn from Recruit only when none exists or a refresh is asked for.
 * Employ drops a candidate from the stored list and the jail list, then walks it to the jail's
 * bg/man point and destroys it there.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace ZendaRa {
    public class HomeSceneManager : MonoBehaviour
    {
        public static HomeSceneManager Instance;

        public GameObject bgHome;

        public GameObject bgJail;

        

        

        [HideInInspector]
        public static PushViewType viewType = PushViewType.None;

        Recruit recruitManager;



        List<Character> homeViewCharacterList = new List<Character>();

        List<Character> jailViewCharacterList = new List<Character>();

        public List<Character> HomeViewCharacterList
        {
            get { return homeViewCharacterList; }
        }

        public List<Character> JailViewCharacterList
        {
            get { return jailViewCharacterList; }
        }


        /// <summary>
        /// Stays zero until Init measures the camera, and both spawning methods place characters
        /// from it.
        /// </summary>
        float screenWidthInWorld;

        /// <summary>
        /// Not a point: x holds the left edge and y the right edge of the visible area along the
        /// world x axis.
        /// </summary>
        Vector2 screenLimit;


        void Awake()
        {
            Instance = this;

        }
        // Use this for initialization
        void Start()
        {
            AudioManager.Instance.PlayMusic(MusicType.BGMusic_HomeScene);
            Init();
            PluginManager.Instance.GameStatiscsData();
            PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);

        }

        void OnDestroy()
        {
            Instance = null;
            AudioManager.Instance.StopMusic();
        }

        public void Init()
        {
            ContextManager.Instance.Init();
            UIManager.Instance.Init();
            recruitManager = new Recruit();

            // For example, orthographicSize 5 and aspect 16/9 give height 10 and width about
            // 17.78, so a camera at x 0 yields limits (-8.89, 8.89).
            float screenHeightInWorld = Camera.main.orthographicSize * 2.0f;
            screenWidthInWorld = screenHeightInWorld * Camera.main.aspect;
            screenLimit = new Vector2(Camera.main.transform.position.x - screenWidthInWorld / 2, Camera.main.transform.position.x + screenWidthInWorld / 2);

            // Both spawn calls depend on screenWidthInWorld measured above, and
            // CreateRecruitCandidates may call Refresh on recruitManager, so these calls must stay
            // after both.
            CreateStartTeamCharacter();
            CreateRecruitCandidates();


            // The freshly spawned candidates are active, and this call hides them until the jail
            // view is entered.
            EnterHomeView();

            ContextManager.Instance.Push(new HomeSceneMainMenuContext(viewType));

        }



        private void CreateStartTeamCharacter()
        {
            int[] startPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;

            for (int i = 0; i < startPlayerTeam.Length; i++)
            {
                // The x is kept 2 units inside each edge, so with width 17.78 and camera x 0 it
                // falls between -6.89 and 6.89. An id of -1 marks an empty team slot and spawns
                // nothing.
                float px = UnityEngine.Random.Range(Camera.main.transform.position.x - screenWidthInWorld / 2 + 2, Camera.main.transform.position.x + screenWidthInWorld / 2 - 2);
                if (startPlayerTeam[i] == -1)
                {
                    continue;
                }

                Character character = CreateCharacter(startPlayerTeam[i], new Vector3(px, 0, 0));

                // Only home-team characters get this component, and it receives the view width and
                // edge limits to patrol within.
                PatrolAnimationControl control = character.gameObject.AddComponent<PatrolAnimationControl>();

                control.Init(character, screenWidthInWorld, screenLimit);

                homeViewCharacterList.Add(character);
            }
        }

        public void EnterHomeView()
        {
            bgHome.SetActive(true);
            bgJail.SetActive(false);

            for (int i = 0; i < homeViewCharacterList.Count; i++)
            {
                homeViewCharacterList[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < jailViewCharacterList.Count; i++)
            {
                jailViewCharacterList[i].gameObject.SetActive(false);
            }
        }

        public void EnterJailView()
        {
            bgHome.SetActive(false);
            bgJail.SetActive(true);



            for (int i = 0; i < homeViewCharacterList.Count; i++)
            {
                homeViewCharacterList[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < jailViewCharacterList.Count; i++)
            {
                jailViewCharacterList[i].gameObject.SetActive(true);
                // SetTimeScale is called again each time the jail view is entered.
                jailViewCharacterList[i].GetComponentInChildren<AnimationBridge>().SetTimeScale();

            }

        }

        public void BuildTilesTransition()
        {
            // Renders the main camera into an offscreen texture of screen size, copies its pixels
            // into a Texture2D for the tiles transition, then points the camera back at the
            // screen.
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            Camera.main.targetTexture = rt;
            Camera.main.Render();
            RenderTexture.active = rt;
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            SMSceneManager.Instance.LoadTilesTransition(screenshot);
            Camera.main.targetTexture = null;
        }



        public void CreateRecruitCandidates()
        {
            // Existing candidate objects are destroyed first so that repeated calls do not stack
            // duplicates.
            for (int i = 0; i < jailViewCharacterList.Count; i++)
            {
                GameObject.Destroy(jailViewCharacterList[i].gameObject);
            }
            jailViewCharacterList.Clear();

            // Only a null list triggers a new draw; any stored list is reused as it is.
            if (StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList == null)
            {
                recruitManager.Refresh();
                StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList = recruitManager.GetCandidateList();
            };

            List<int> candidateList = StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList;


            // With width 17.78, the start is -4.44 and the interval is 1.78, so slot 0 sits at
            // -2.67 and slot 2 at 0.89. Skipped -1 slots still keep their gap, and these x values
            // are not offset by the camera's x.
            float startLocation = -screenWidthInWorld / 4;
            float interval = screenWidthInWorld / 10;

            for (int i = 0; i < candidateList.Count; i++)
            {
                if (candidateList[i] == -1)
                {
                    continue;
                }
                Character character = CreateCharacter(candidateList[i], new Vector3(startLocation + (i + 1) * interval, 0, 0));
                character.SwitchDirection();
                jailViewCharacterList.Add(character);

            }


        }

        /// <summary>
        /// Unlike CreateRecruitCandidates, this forces a new candidate list even when one is
        /// stored, then rebuilds the objects.
        /// </summary>
        public void RefreshRecruitCandidates()
        {
            recruitManager.Refresh();
            StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList = recruitManager.GetCandidateList();

            CreateRecruitCandidates();
        }

        public void Employ(Character character)
        {
            List<int> candidateList = StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList;
            // List.Remove drops only the first entry equal to this id.
            candidateList.Remove(character.CharacterId);
            StrategyGameData.Instance.recruitConfig.CurrentRecruitCandidateList = candidateList;

            // The character leaves the jail list before the tween, so a later rebuild or view
            // switch will not touch an object the tween is about to destroy.
            jailViewCharacterList.Remove(character);

            character.GetComponentInChildren<AnimationBridge>().SkeletonAnimation.AnimationName = "WALK";
            // The click handler is cleared so the walking character cannot be employed a second
            // time.
            character.MouseDownEvent = null;
            Transform jailManager = JailBGManager.Instance.jailManagerTransform;
            // The target is 1 unit left of bg/man at the character's current height, and the
            // duration is the distance divided by 4, a speed of 4 units per second. For example,
            // with bg/man at x 6 and the character at -1, the distance is 6 and the walk takes 1.5
            // s.
            character.transform.DOMove(new Vector3(jailManager.position.x - 1f, character.transform.position.y, 0), Mathf.Abs(jailManager.position.x - 1f - character.transform.position.x) / 4, false).OnComplete(() =>
            {
                Destroy(character.gameObject);
            });
        }

        /// <summary>
        /// The id indexes characterDataArray directly to find the prefab's Resources path. The
        /// prefab is instantiated at unit scale, and its Character is set up as a grounded Player
        /// in SHOW mode.
        /// </summary>
        private Character CreateCharacter(int id, Vector3 position)
        {
            string resourcesPath = StrategyGameData.Instance.characterDataArray[id].resourcePath;
            GameObject prefab = Resources.Load(resourcesPath) as GameObject;

            GameObject characterObject = GameObject.Instantiate(prefab);
            characterObject.transform.localScale = Vector3.one;
            characterObject.transform.position = position;




            Character character = characterObject.GetComponent<Character>();
            character.Initialize(CharacterType.Player, id, CharacterMode.SHOW);
            character.State = CharacterState.GROUND;

            return character;
        }




    }
}
