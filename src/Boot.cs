using UnityEngine;
using ZendaRa;

/// <summary>
/// The start, on the loader scene's object: creates the framework, and once it has loaded goes to the
/// home scene; when the game server cannot be reached it logs the error and quits.
/// </summary>
public class Boot : MonoBehaviour
{
    private void Start()
    {
        ZendaRaFramework framework = ZendaRaFramework.Create("Prefab/ZendaRaFramework");
        framework.loadEvent += OnFrameworkLoaded;
    }

    private void OnFrameworkLoaded(LoadEvenetType result)
    {
        if (result == LoadEvenetType.SUCCESS)
        {
            ZendaRaFramework.Instance.InitGlobalValue();
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        }
        else
        {
            Debug.LogError("Game start failed: " + result);
            Application.Quit();
        }
    }
}
