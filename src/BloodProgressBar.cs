using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// Health bar over one fighting character (pooled from "View/FightScene/BloodProgressBar"). It goes
/// back to the pool, and out of FightView's list, when its character dies.
/// </summary>
public class BloodProgressBar : MonoBehaviour
{
    /// <summary>The filled health image.</summary>
    public Image fill;
    /// <summary>World units above the character's feet; a bar with the offset sits offsetHeight higher.</summary>
    public float height = 2.2f;
    public float offsetHeight = 0.4f;

    private Character character;
    private bool offset;

    public void Init(Character character)
    {
        this.character = character;
        gameObject.name = "BloodProgressBar_" + character.name;
        offset = false;
        RefreshProgress();
    }

    public Character GetCharacter()
    {
        return character;
    }

    public void SetOffset(bool value)
    {
        offset = value;
    }

    public void RefreshProgress()
    {
        if (character == null)
        {
            return;
        }
        if (character.State == CharacterState.DEAD)
        {
            Release();
            return;
        }
        fill.fillAmount = character.MaxBlood > 0 ? character.Blood / character.MaxBlood : 0f;
        Vector3 head = character.transform.position + Vector3.up * (height + (offset ? offsetHeight : 0f));
        transform.position = Camera.main.WorldToScreenPoint(head);
    }

    private void Release()
    {
        character = null;
        if (FightView.Instance != null)
        {
            FightView.Instance.RemoveBloodProgressBarFromList(this);
        }
        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }
}
