using System.Collections.Generic;
using UnityEngine;

public abstract class Foe : Fighter

{
    /// <summary>
    /// Picks the skill this foe uses on its turn and the fighters it aims at.
    /// </summary>
    public abstract Fighter.SkillInfos ChooseSkill(List<Player> alivePlayers, List<Foe> foes);
}
