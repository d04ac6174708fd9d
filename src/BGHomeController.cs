/*
 * Animates the home-screen background. A MovingObject is set up in Start and advanced every frame.
 * While the object is enabled, a loop flashes lightning above the first cloud lying between
 * screenLimit.x and screenLimit.y, turning the light objects on for half a second.
 */
using UnityEngine;
using System.Collections;
using ZendaRa;

public class BGHomeController : MonoBehaviour
{
	public MovingObject cloudArray;
	public GameObject[] lightEffects;

	private Vector2 screenLimit;

	void Start()
	{
		cloudArray.Init ();

		screenLimit	= Utility.GetScreenWidthLimit ();
	}

	void Update()
	{
		cloudArray.Update ();
	}

	void OnEnable()
	{
		if (lightEffects.Length > 0)
		{
			StartCoroutine (Lighting ());
		}
	}

	IEnumerator Lighting()
	{
		while (true)
		{
			// The integer Random.Range excludes 5, so each wait is 3 or 4 seconds. This first wait
			// also lets Start fill screenLimit before the loop reads it.
			yield return new WaitForSeconds(Random.Range(3, 5));

			var clouds	= cloudArray.TransformList;
			Transform target	= null;
			for (int i = 0; i < clouds.Count; i++) 
			{
				if (clouds[i].position.x > screenLimit.x)
				{
					if (clouds[i].position.x < screenLimit.y)
					{
						target	= clouds[i];
						break;
					}
				}
			}

			if (target != null)
			{
				// The thunder particle plays half a unit below the chosen cloud. When no cloud is
				// inside the range, nothing flashes and the loop simply waits again.
				ParticleManager.Instance.PlayEffect( ParticleType.UI_Scene_Thunder, target.position - new Vector3(0, 0.5f, 0), Quaternion.identity );

				for (var i = 0; i < lightEffects.Length; i++) 
				{
					lightEffects[i].SetActive(true);
				}
				
				yield return new WaitForSeconds(0.5f);
				for (var i = 0; i < lightEffects.Length; i++) 
				{
					lightEffects[i].SetActive(false);
				}
			}
		}
	}
}
