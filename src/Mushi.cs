/*
 * A player whose menu offers Seduction and Slap, reached by name through UseSkill.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mushi : Player

{
    public Mushi(){
        this.name = "Mushi";
        this.attack = 4;
        this.defense = 6;
        this.hp = 35;
        this.maxHp = 35;
        this.precision = 100;
        this.unlockedSkills = new List<string>(
            new string[]{"Seduction","Slap"});
    }

    public void Slap(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        DealDamages(this, 6, targetedFoes[0]);
    }

    /// <summary>
    /// Seduction deals no damage; it lowers the first targeted foe's attack by one stage.
    /// </summary>
    public void Seduction(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        targetedFoes[0].ModifyStat(StatModifier.Stat.ATTACK, -1);
    }

    /// <summary>
    /// Bondage is not in unlockedSkills.
    /// </summary>
    public void Bondage(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        DealDamages(this, 5, targetedFoes[0]);
    }

}
