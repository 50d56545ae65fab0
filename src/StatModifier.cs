using System.Collections.Generic;
using UnityEngine;

public class StatModifier

{
    #region StatModifier enums

    public enum Stat

    {
        ATTACK,
        DEFENSE
    }

    public enum StatModificationResult

    {
        MODIFIED,
        ALREADY_MAX,
        ALREADY_MIN
    }

    #endregion

    #region StatModifier attributes

    public const int MIN_STAGE = -6;
    public const int MAX_STAGE = 6;
    public int stage;

    #endregion

    #region StatModifier methods

    public float GetModifierValue()

    {
        // Each stage above 0 adds half of the stat, each stage below divides it further: +1 gives
        // x1.5, -1 gives x2/3.
        if(this.stage >= 0){
            return (2f + this.stage) / 2f;
        }
        return 2f / (2f - this.stage);
    }

    public StatModificationResult ModifyStat(int stageModifier)

    {
        // A change past a bound stops at it; a change from the bound itself is refused.
        if(stageModifier > 0 && this.stage == MAX_STAGE){
            return StatModificationResult.ALREADY_MAX;
        }
        if(stageModifier < 0 && this.stage == MIN_STAGE){
            return StatModificationResult.ALREADY_MIN;
        }
        this.stage = Mathf.Clamp(this.stage + stageModifier, MIN_STAGE, MAX_STAGE);
        return StatModificationResult.MODIFIED;
    }

    #endregion

}
