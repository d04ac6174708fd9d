using UnityEngine;

/// <summary>
/// The fight camera: follows a hero (keeping it followOffset left of the centre) or, for the final
/// blow, zooms in on a target. FightSceneManager spawns each wave at this camera's x.
/// </summary>
public class CameraMove : MonoBehaviour
{
    public static CameraMove Instance;

    public float followOffset = 3f;
    public float zoomSize = 3.5f;
    /// <summary>Share of the remaining distance covered per second.</summary>
    public float smoothing = 2f;

    private CameraMode mode;
    private Transform target;
    private Camera cameraComponent;

    private void Awake()
    {
        Instance = this;
        cameraComponent = GetComponent<Camera>();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetCameraMode(CameraMode mode, Transform target)
    {
        this.mode = mode;
        this.target = target;
    }

    private void Update()
    {
        if (target == null)
        {
            return;
        }
        float t = Mathf.Min(1f, smoothing * Time.deltaTime);
        Vector3 position = transform.position;
        position.x = Mathf.Lerp(position.x, target.position.x + (mode == CameraMode.FollowTarget ? followOffset : 0f), t);
        transform.position = position;
        if (mode == CameraMode.Zoom && cameraComponent != null)
        {
            cameraComponent.orthographicSize = Mathf.Lerp(cameraComponent.orthographicSize, zoomSize, t);
        }
    }
}
