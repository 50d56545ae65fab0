/*
 * Holds the stats and combat math that players and foes share. Skills are public methods on
 * subclasses, called by name through reflection. Damage and stat changes apply to the fighter at
 * once and are also queued in FightManager's static queues for display.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Fighter

{
    #region Fighter attributes

    public string name;
    public int attack;
    public int defense;
    public int hp;
    public int maxHp;
    public Dictionary<StatModifier.Stat, StatModifier> statModifiers;
    public int precision;

    #endregion

    #region Fighter structs
    public struct SkillInfos

    {
        public string skillName;
        public List<Player> targetedPlayers;
        public List<Foe> targetedFoes;


        public SkillInfos(string _skillName, List<Player> _targetedPlayers, List<Foe> _targetedFoes){
            this.skillName = _skillName;
            this.targetedPlayers = _targetedPlayers;
            this.targetedFoes = _targetedFoes;
        }


    }
    #endregion

    #region Fighter methods

    public void UseSkill(SkillInfos skillInfos)

    {
        // Spaces and hyphens are removed, so "Knife throw" calls Knifethrow; a public method with
        // that name must take (List<Player>, List<Foe>).
        string skillName = skillInfos.skillName.Replace(" ", "");
        skillName = skillName.Replace("-", "");
        this.GetType().GetMethod(skillName).Invoke(this, new object[]{skillInfos.targetedPlayers, skillInfos.targetedFoes});
    }

    public void TakeDamages(int damages)

    {
        // Integer division by the modified defense: 48 damage against a defense of 4 removes 12
        // HP.
        this.hp -= damages/this.GetModifiedStat(StatModifier.Stat.DEFENSE);
        // HP stops at 0, and a fighter brought to 0 dies and loses its stat changes.
        if(this.hp <= 0){
            this.hp = 0;
            this.Die();
        }
    }

    protected void ResetStats()

    {   
        this.statModifiers = new Dictionary<StatModifier.Stat, StatModifier>{
            {StatModifier.Stat.ATTACK, new StatModifier()},
            {StatModifier.Stat.DEFENSE, new StatModifier()}
        };
    }

    protected void Die()

    {
        this.ResetStats();
    }

    public int GetModifiedStat(StatModifier.Stat stat)

    {
        // The stage multiplier scales the base stat and the result is rounded; stats other than
        // ATTACK and DEFENSE return -1.
        float rawModifier = this.statModifiers[stat].GetModifierValue();

        switch(stat){
            case StatModifier.Stat.ATTACK :
                return (int)Mathf.Round((this.attack * rawModifier));
            case StatModifier.Stat.DEFENSE :
                return (int)Mathf.Round((this.defense * rawModifier));
            default :
                return -1;
        }
    }

    public void DealDamages(Fighter attacker, int attackDamages, Fighter target)

    {
        // Power times the attacker's modified attack: Knife throw's 8 with a modified attack of 6
        // gives 48.
        int damages = (int)Mathf.Round(attackDamages * attacker.GetModifiedStat(StatModifier.Stat.ATTACK));
        target.TakeDamages(damages);
        // Queues the HP after the hit, which LowerHps counts down to.
        FightManager.damageInfos.Enqueue(new FightManager.DamageInfo(target.name, target.hp, target.maxHp));
    }


    public StatModifier.StatModificationResult ModifyStat(StatModifier.Stat stat, int stageModifier)

    {
        // Queued before the change and whatever its result, so the buff is always shown.
        FightManager.buffInfos.Enqueue(new FightManager.BuffInfo(this.name, stat, stageModifier));
        return this.statModifiers[stat].ModifyStat(stageModifier);
    }

    #endregion
    #region Constructors

    public Fighter()

    {
        // Every fighter starts with precision 100 and a fresh modifier for both attack and
        // defense.
        this.precision = 100;
        this.statModifiers = new Dictionary<StatModifier.Stat, StatModifier>{
            {StatModifier.Stat.ATTACK, new StatModifier()},
            {StatModifier.Stat.DEFENSE, new StatModifier()}
        };
    }

    #endregion

}
