using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's card on the win screen: portrait, name, level and the exp the fight gave.
/// </summary>
public class CharacterItem_win : MonoBehaviour
{
    public void Init(CharacterData characterData, int expReward)
    {
        transform.Find("Photo").GetComponent<Image>().sprite = Resources.Load<Sprite>(characterData.profileSpritePath);
        transform.Find("Name").GetComponent<Text>().text = characterData.name;
        transform.Find("Level").GetComponent<Text>().text = "Lv." + (characterData.Level + 1);
        transform.Find("Exp").GetComponent<Text>().text = "+" + expReward;
    }
}
