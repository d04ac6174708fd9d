using UnityEngine;

/// <summary>Turns the hero's skeleton right or left by the sign of its x scale.</summary>
public class UnitySpriteDirectionFacer : MonoBehaviour
{
    public bool FacingRight
    {
        get { return transform.localScale.x >= 0; }
        set
        {
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (value ? 1f : -1f);
            transform.localScale = scale;
        }
    }
}
