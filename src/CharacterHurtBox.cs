using UnityEngine;

/// <summary>The hero's hit area (child 0 of the hero prefab, with its BoxCollider2D).</summary>
public class CharacterHurtBox : MonoBehaviour
{
    public Character Character
    {
        get { return GetComponentInParent<Character>(); }
    }
}
