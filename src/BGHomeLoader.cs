/*
 * Picks a random weather on start and stores it in the shared game data, where the fight scene
 * reads it. It then loads the matching background prefab as a child stretched to fill this
 * RectTransform.
 */
using UnityEngine;
using ZendaRa;

public class BGHomeLoader : MonoBehaviour 
{
	string[] bgArray	= new string[]{"Prefab/bg/bg_home_day", "Prefab/bg/bg_home_night", "Prefab/bg/bg_home_rain"};

    void Start()
    {
        // Range(0, 3) yields 0, 1 or 2, and the same number indexes bgArray below.
        StrategyGameData.Instance.currentWeather = (WeatherType)Random.Range(0, bgArray.Length);

		string bgPath	= bgArray[(int)StrategyGameData.Instance.currentWeather];

		GameObject prefab		= Resources.Load<GameObject> (bgPath);
		GameObject background	= Instantiate (prefab);

		background.transform.SetParent (transform);
		background.transform.localScale	= Vector3.one;
		background.transform.localPosition	= Vector3.zero;

		RectTransform rt	= background.GetComponent<RectTransform> ();
		rt.anchorMin	= Vector3.zero;
		rt.anchorMax	= Vector3.one;
		rt.offsetMin	= Vector3.zero;
		rt.offsetMax	= Vector3.zero;
    }
    
}
