using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZendaRa
{
    /// <summary>
    /// Changes scenes by SceneType (names from ZendaRaData's sceneTransitionConfig) and remembers the
    /// scene left last.
    /// </summary>
    public class SMSceneManager : MonoBehaviour
    {
        public static SMSceneManager Instance;

        private SceneType currentScene;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>The scene the current one was loaded from.</summary>
        public SceneType LastScene { get; private set; }

        public void LoadScreen(SceneType sceneType)
        {
            LastScene = currentScene;
            currentScene = sceneType;
            foreach (SceneTypeToName entry in ZendaRaData.Instance.sceneTransitionConfig.sceneTypeToNameArray)
            {
                if (entry.sceneType == sceneType)
                {
                    SceneManager.LoadScene(entry.sceneName);
                    return;
                }
            }
            Debug.LogError("No scene name for " + sceneType);
        }

        /// <summary>
        /// The home/jail switch's tile wipe over a screenshot. The wipe is art only; here the switch
        /// is immediate and the screenshot is let go.
        /// </summary>
        public void LoadTilesTransition(Texture2D screenshot)
        {
        }
    }
}
