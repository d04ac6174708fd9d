using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's health bar in TotalLayer layers: each layer is bloodMax / TotalLayer of health and the
/// image shows how full the current (top) layer is.
/// </summary>
public class BossBloodProgressBar : MonoBehaviour
{
    [HideInInspector]
    public float blood;
    [HideInInspector]
    public float bloodMax;

    public int TotalLayer = 10;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    /// <summary>Layers still holding health (TotalLayer at full health, 0 when dead).</summary>
    public int GetCurrentLayer()
    {
        if (bloodMax <= 0 || TotalLayer <= 0 || blood <= 0)
        {
            return 0;
        }
        return Mathf.Min(TotalLayer, Mathf.CeilToInt(blood / (bloodMax / TotalLayer) - 0.0001f));
    }

    private void Update()
    {
        int layer = GetCurrentLayer();
        if (image != null && layer > 0)
        {
            float perLayer = bloodMax / TotalLayer;
            image.fillAmount = (blood - (layer - 1) * perLayer) / perLayer;
        }
        else if (image != null)
        {
            image.fillAmount = 0f;
        }
    }
}
