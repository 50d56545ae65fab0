/*
 * Checks the fight rules without key presses: StatModifier stage values and bounds, stat changes
 * queued in FightManager.buffInfos, and damage with knock-out handling. The queues buffInfos and
 * damageInfos are static and shared, so tests that dequeue from them clear them first.
 */
using System.Collections.Generic;
using Xunit;

public class StatModifierTests
{
    [Fact]
    public void StagesScaleTheStatAndStopAtTheirBounds()
    {
        StatModifier modifier = new StatModifier();
        // Stage 0 gives a factor of 1, and one stage up gives 1.5.
        Assert.Equal(1f, modifier.GetModifierValue());
        Assert.Equal(StatModifier.StatModificationResult.MODIFIED, modifier.ModifyStat(1));
        Assert.Equal(1.5f, modifier.GetModifierValue());

        // A raise of 10 is clamped to MAX_STAGE and still counts as MODIFIED because the stage
        // moved.
        Assert.Equal(StatModifier.StatModificationResult.MODIFIED, modifier.ModifyStat(10));
        Assert.Equal(StatModifier.MAX_STAGE, modifier.stage);
        Assert.Equal(StatModifier.StatModificationResult.ALREADY_MAX, modifier.ModifyStat(1));
        Assert.Equal(StatModifier.MAX_STAGE, modifier.stage);

        modifier.stage = -1;
        // Stage -1 gives 2/3, the inverse of the 1.5 for stage 1.
        Assert.Equal(2f / 3f, modifier.GetModifierValue());
        modifier.stage = StatModifier.MIN_STAGE;
        Assert.Equal(StatModifier.StatModificationResult.ALREADY_MIN, modifier.ModifyStat(-1));
        // At MIN_STAGE a lowering is refused, but a raise still works.
        Assert.Equal(StatModifier.StatModificationResult.MODIFIED, modifier.ModifyStat(1));
    }

    [Fact]
    public void ARefusedChangeIsStillQueuedForDisplay()
    {
        FightManager.buffInfos.Clear();
        AngryKid kid = new AngryKid();
        kid.statModifiers[StatModifier.Stat.ATTACK].stage = StatModifier.MIN_STAGE;

        // The refused change is still queued, with the requested -1 and the foe's name.
        Assert.Equal(StatModifier.StatModificationResult.ALREADY_MIN, kid.ModifyStat(StatModifier.Stat.ATTACK, -1));
        FightManager.BuffInfo buff = FightManager.buffInfos.Dequeue();
        Assert.Equal(("Angry kid", StatModifier.Stat.ATTACK, -1), (buff.target, buff.stat, buff.modifier));
    }
}

public class DamageTests
{
    /// <summary>
    /// Passed where the skills take the player list, since these checks use only foes.
    /// </summary>
    private static readonly List<Player> NoPlayers = new List<Player>();

    [Fact]
    public void DamageIsAttackTimesPowerOverModifiedDefenseRounded()
    {
        FightManager.damageInfos.Clear();
        AngryKid kid = new AngryKid();
        new Kabuto().Knifethrow(NoPlayers, new List<Foe> { kid });
        Assert.Equal(28, kid.hp);
        // The queued damage entry holds the new hp, not the damage dealt.
        Assert.Equal(28, FightManager.damageInfos.Dequeue().newHpValue);

        kid.statModifiers[StatModifier.Stat.DEFENSE].stage = -1;
        Assert.Equal(3, kid.GetModifiedStat(StatModifier.Stat.DEFENSE));
        Mushi mushi = new Mushi();
        mushi.statModifiers[StatModifier.Stat.ATTACK].stage = 1;
        Assert.Equal(6, mushi.GetModifiedStat(StatModifier.Stat.ATTACK));
        mushi.Slap(NoPlayers, new List<Foe> { kid });
        // Attack 6 against defense 3 takes 12 from the kid's 28.
        Assert.Equal(16, kid.hp);
    }

    [Fact]
    public void OverkillStopsAtZeroAndResetsStages()
    {
        AngryKid kid = new AngryKid { hp = 3 };
        kid.statModifiers[StatModifier.Stat.ATTACK].stage = 2;

        // Damage past zero stops at 0 hp, and the knock-out resets the stages.
        kid.TakeDamages(20);
        Assert.Equal(0, kid.hp);
        Assert.Equal(0, kid.statModifiers[StatModifier.Stat.ATTACK].stage);

        kid = new AngryKid { hp = 3 };
        kid.statModifiers[StatModifier.Stat.ATTACK].stage = 2;
        // Twelve points on 3 hp gives the same clamp and reset as twenty.
        kid.TakeDamages(12);
        Assert.Equal(0, kid.hp);
        Assert.Equal(0, kid.statModifiers[StatModifier.Stat.ATTACK].stage);
    }
}
