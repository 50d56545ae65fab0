/*
 * A player with fixed starting stats. Its menu offers only Knife throw, reached through UseSkill
 * as Knifethrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kabuto : Player

{
    public Kabuto(){
        this.name = "Kabuto";
        this.attack = 6;
        this.defense = 4;
        this.hp = 30;
        this.maxHp = 30;
        this.precision = 100;
        this.unlockedSkills = new List<string>(new string[]{"Knife throw"});
    }

    /// <summary>
    /// Firecracker hits each targeted foe with power 60 but is not in unlockedSkills.
    /// </summary>
    public void Firecracker(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        foreach(Foe targetedFoe in targetedFoes){
            DealDamages(this, 60, targetedFoe);
        }
    }

    public void Knifethrow(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        DealDamages(this, 8, targetedFoes[0]);
    }

}
