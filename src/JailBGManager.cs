/*
 * Exposes the jail background through a static Instance, initialises the rat object and calls its
 * Update every frame, and looks up the bg/man child transform that Employ walks characters toward.
 */
using UnityEngine;
using ZendaRa;

public class JailBGManager : MonoBehaviour {
    public static JailBGManager Instance;

    public MovingObject ratMovingObject;

    [HideInInspector]
    public Transform jailManagerTransform;

    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }

	// Use this for initialization
	void Start () {
        ratMovingObject.Init();
        jailManagerTransform = transform.Find("bg/man");

	}
	
	// Update is called once per frame
	void Update () {

        ratMovingObject.Update();
	
	}
}
