/*
 * A foe with 40 HP that on its turn picks one of its two skills at random: Punch, which deals
 * damage with 6 to the first targeted player, or Tantrum, which raises its own attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngryKid : Foe

{
    private List<string> skills;

    public AngryKid(){
        this.name = "Angry kid";
        this.attack = 6;
        this.defense = 4;
        this.hp = 40;
        this.maxHp = 40;
        this.precision = 100;
        this.skills = new List<string>(new string[]{"Punch","Tantrum"});
    }

    public override Fighter.SkillInfos ChooseSkill(List<Player> alivePlayers, List<Foe> foes)

    {
        // One of its skills, aimed at one living player.
        string skillName = this.skills[Random.Range(0, this.skills.Count)];
        // Range excludes its upper bound, so any index it gives is valid; an empty list leaves no
        // index to pick.
        Player target = alivePlayers[Random.Range(0, alivePlayers.Count)];
        return new Fighter.SkillInfos(skillName, new List<Player>{target}, foes);
    }

    public void Punch(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        // Only the first targeted player is hit.
        DealDamages(this, 6, targetedPlayers[0]);
    }

    public void Tantrum(List<Player> targetedPlayers, List<Foe> targetedFoes)

    {
        // Raises its own attack by one stage.
        this.ModifyStat(StatModifier.Stat.ATTACK, 1);
    }

}
