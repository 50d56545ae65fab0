using System.Collections.Generic;
using UnityEngine;

public class StatusIconManager : MonoBehaviour

{
    /// <summary>
    /// One icon per stat, in the order of StatModifier.Stat.
    /// </summary>
    public List<SpriteRenderer> statIcons;

    public void DisplayStatModifierIcon(StatModifier.Stat stat, int stage)

    {
        SpriteRenderer icon = this.statIcons[(int)stat];
        // Shown only while the stat is changed; the sprite tells a raised stat from a lowered one.
        icon.gameObject.SetActive(stage != 0);
        if(stage != 0){
            icon.sprite = Resources.Load<Sprite>("Sprites/FightInterface/StatusIcons/"+stat.ToString()+(stage > 0 ? "_UP" : "_DOWN"));
        }
    }
}
