/*
 * Draws a health bar whose foreground Image is created at runtime as a horizontally filled image
 * with its own shader material. Update compares blood and bloodMax with cached copies each frame,
 * and while they differ ChangeBlood eases a displayed value toward blood, writing fillAmount and
 * the shader's _Limit. Once the eased value is within grading of the target it snaps and refreshes
 * the caches, which stops further calls. Fill uses modulo by bloodMax, so values above the maximum
 * wrap around, and exact nonzero multiples are drawn as a full bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalBloodProgressBar : MonoBehaviour
{
    [HideInInspector]
    public float blood { get; set; }
    [HideInInspector]
    public float bloodMax { get; set; }
    public Sprite BloodSprite;

    public float TweenSpeed;
	
    private float blood_cache;
    private float bloodMax_cache;

    private GameObject BloodFG;
    private Image BloodFGImage;

    private float lerpBlood;

    private Material bloodMaterial;

    private float fillPercent;
    /// <summary>
    /// Snap distance: once the eased value is within 1 of the target, the animation ends.
    /// </summary>
    private float grading = 1;
    private bool lockBloodBar = false;
    
    private void Awake()
    {
        Init();
    }

    // Update is called once per frame
    void Update () 
    {
        if (blood != blood_cache || bloodMax != bloodMax_cache)
        {
            ChangeBlood();
        }
    }

    /// <summary>
    /// Each call moves lerpBlood by a TweenSpeed fraction of the remaining gap; with TweenSpeed
    /// 0.1, going from 100 to 50 gives 95, then 90.5, and so on.
    /// </summary>
    private void ChangeBlood()
    {
        // A zero cached maximum becomes infinity, so the old ratio below evaluates to 0 instead of
        // dividing by zero.
        if (bloodMax_cache == 0)
        {
            bloodMax_cache = float.PositiveInfinity;
        }
        fillPercent = lerpBlood / bloodMax;
        // A rising ratio takes the heal branch with the shader limit at 1; otherwise the limit
        // becomes the new ratio, e.g. 50 of 100 gives 0.5.
        if (blood / bloodMax > blood_cache / bloodMax_cache) //加血
        {
            if (lerpBlood % bloodMax == 0)
            {
                if (blood == bloodMax)
                {
                    fillPercent = 0;
                }
                else
                {
                    fillPercent = 1;
                }
            }
            BloodFGImage.material.SetFloat("_Limit", 1);
        }
        else
        {
            float BGLimit = blood / bloodMax;

            // An exact nonzero multiple of the maximum counts as full, since the modulo alone
            // would give 0.
            if (blood % bloodMax == 0 && blood != 0)
            {
                BGLimit = 1;
            }
            if (lerpBlood % bloodMax == 0 && lerpBlood != 0)
            {
                fillPercent = 1;
            }
            BloodFGImage.material.SetFloat("_Limit", BGLimit);
        }

        lerpBlood = Mathf.Lerp(lerpBlood, blood, TweenSpeed);
        BloodFGImage.fillAmount = fillPercent;
        // Snapping also refreshes both caches, which makes Update stop calling this method; the
        // fill wraps with modulo, e.g. 150 of 100 gives 0.5.
        if(Mathf.Abs(lerpBlood - blood) < grading)
        {
            lerpBlood = blood;
            blood_cache = blood;
            bloodMax_cache = bloodMax;
            fillPercent = lerpBlood % bloodMax / bloodMax;
            if (lerpBlood % bloodMax == 0 && lerpBlood != 0)
            {
                fillPercent = 1;
            }
            BloodFGImage.fillAmount = fillPercent;
        }

        // lockBloodBar records that a positive value has been settled; if the cache is later 0
        // while the new blood is positive, the foreground is emptied once.
        if (blood_cache > 0)
        {
            lockBloodBar = true;
        }
        if (blood_cache == 0 && blood > 0 && lockBloodBar)
        {
            BloodFGImage.fillAmount = 0;
            lockBloodBar = false;
        }
    }

    /// <summary>
    /// Returns the wrapped fill fraction, reporting any exact multiple of bloodMax, including 0, as
    /// 1.
    /// </summary>
    private float GetFGPercent()
    {
        if (lerpBlood % bloodMax != 0)
        {
            return lerpBlood % bloodMax / bloodMax;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Runs from Awake, so blood and bloodMax hold whatever was set before then; the foreground
    /// child is stretched over this object and starts empty with limit 1.
    /// </summary>
    private void Init()
    {
        lerpBlood = blood;
        blood_cache = blood;
        bloodMax_cache = bloodMax;

        BloodFG = new GameObject("BloodFG");
        BloodFG.transform.parent = transform;
        BloodFG.transform.localScale = Vector3.one;
        BloodFG.transform.localPosition = Vector3.zero;
        BloodFG.AddComponent<Image>();
        BloodFGImage = BloodFG.GetComponent<Image>();

        RectTransform rt = BloodFGImage.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        BloodFGImage.type = Image.Type.Filled;
        BloodFGImage.fillMethod = Image.FillMethod.Horizontal;
        BloodFG.GetComponent<Image>().sprite = BloodSprite;
        BloodFGImage.sprite = BloodSprite;
        // The material is created here and owned by this component, which destroys it in
        // OnDestroy.
        bloodMaterial = new Material(Shader.Find("ZendaRa/ProgressBar"));
        BloodFGImage.material = bloodMaterial;

        BloodFGImage.material.SetFloat("_Limit", 1);
        BloodFGImage.fillAmount = 0;
    }

    private void OnDestroy()
    {
        Destroy(bloodMaterial);
    }
}
