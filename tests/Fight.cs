using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens the example's fight scene on fresh static state and drives it frame by frame.</summary>
public static class Fight
{
    public static FightManager Open(int mushiHp = 35, int kabutoHp = 30, int kidHp = 40, SystemLanguage language = SystemLanguage.English, params Foe[] moreFoes)
    {
        FightScene.Open();
        Player.players = new List<Player> { new Mushi { hp = mushiHp }, new Kabuto { hp = kabutoHp } };
        FightManager.foes = new List<Foe> { new AngryKid { hp = kidHp } };
        FightManager.foes.AddRange(moreFoes);
        FightManager.damageInfos.Clear();
        FightManager.buffInfos.Clear();
        DialogueManager.deactivatedDialogues.Clear();
        Translate.language = language;
        SceneChanger.sceneBeforeFight = "Village";
        FightManager fight = FightScene.Build();
        Frame();
        return fight;
    }

    public static void Frame(params KeyCode[] keys)
    {
        Application.RunFrame(1f / 60f, keys);
    }

    /// <summary>Each key in a frame of its own, followed by a frame without keys.</summary>
    public static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Frame(key);
            Frame();
        }
    }

    /// <summary>Runs frames until the condition holds, or fails after maxFrames.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 20000)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Frame();
        }
        Assert.True(condition());
    }

    public static bool Selecting(FightManager fight, string player)
    {
        return fight.actionDisplayer.text == "Select an action for " + player;
    }

    /// <summary>Both living players choose Items until the condition holds at the start of a turn.</summary>
    public static void ItemsUntil(FightManager fight, Func<bool> condition)
    {
        for (int turn = 0; turn < 100 && !condition(); turn++)
        {
            Until(() => fight.actionDisplayer.text.StartsWith("Select an action for"));
            Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
            if (fight.actionDisplayer.text.StartsWith("Select an action for"))
            {
                Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
            }
            Until(() => fight.actionDisplayer.text.StartsWith("Select an action for") || !fight.fightCanevas.activeSelf);
        }
        Assert.True(condition());
    }
}
