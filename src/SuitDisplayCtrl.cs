/*
 * Renders a Suit onto fourteen sprite renderers loaded from Resources. The renderers stay hidden
 * until the first refresh. Paired limbs share one sprite. Dress parts load from Suit_<dress>_<part
 * type>, and the head loads from the avatar icon folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuitDisplayCtrl : MonoBehaviour
{
    /// <summary>
    /// refresh writes indices 0 to 13, so the list needs at least 14 entries in the order used
    /// there.
    /// </summary>
    public List<SpriteRenderer> parts;
    private void Start()
    {
        foreach (var part in parts)
        {
            part.gameObject.SetActive(false);
        }
    }
    public void refresh(Suit suit)
    {
        foreach (var part in parts)
        {
            // Every renderer is re-enabled before assigning sprites. A missing resource loads as
            // null and leaves that part blank.
            part.gameObject.SetActive(true);
        }

        Sprite temp;
        temp = getPartSprite(suit.dressIndex, PartType.Foot);
        parts[0].sprite = temp;
        parts[1].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Leg);
        parts[2].sprite = temp;
        parts[3].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Thigh);
        parts[4].sprite = temp;
        parts[5].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Belly);
        parts[6].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Body);
        parts[7].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Arm);
        parts[8].sprite = temp;
        parts[9].sprite = temp;
        // The head slot takes the avatar icon, not a PartType sprite.
        temp = getAvatarSprite(suit.avatarIndex);
        parts[10].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Cloak);
        parts[11].sprite = temp;
        temp = getPartSprite(suit.dressIndex, PartType.Hand);
        parts[12].sprite = temp;
        parts[13].sprite = temp;
    }



    private Sprite getPartSprite(int dressIndex, PartType t)
    {

        // For example, dress 2 with Leg loads "Suit/Suit_2_2", and Hand loads "Suit/Suit_2_9".
        return Resources.Load<Sprite>("Suit/Suit_" + dressIndex + "_" + (int)t);
    }

    private Sprite getAvatarSprite(int avatarIndex)
    {
        return Resources.Load<Sprite>("HeadIcon/head_" + avatarIndex);
    }

    /// <summary>
    /// The numeric values are part of the resource file names, so renumbering them breaks sprite
    /// loading.
    /// </summary>
    public enum PartType
    {
        None = 0,
        Foot = 1,
        Leg = 2,
        Belly = 3,
        Body = 4,
        Arm = 5,
        Thigh = 6,
        Cloak = 7,
        Head = 8,
        Hand = 9,
    }
}
