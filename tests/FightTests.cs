/*
 * Drives a fight scene with key presses and waits, then checks what the menus, health bars,
 * sprites, animations, scene changes and shared state show. Each test starts from Fight.Open,
 * which can take chosen hit points, extra foes or a language, and returns the FightManager whose
 * fields are read. Fight.Press sequences walk the category and skill menus for each player in
 * turn. Fight.Until holds the test until a condition is true, so the checks after it see the scene
 * once animations and countdowns are done. Player.players and FightManager.foes are static and are
 * read next to the scene objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Reads the current hit points from child 2 of a health bar, while the "/ max" label is child
    /// 3, so tests depend on this child order.
    /// </summary>
    private static string HpText(GameObject hpBar)
    {
        return hpBar.transform.GetChild(2).GetComponent<Text>().text;
    }

    [Fact]
    public void OpeningShowsHealthFoeSpriteAndCategoryMenu()
    {
        FightManager fight = Fight.Open();

        // A fresh fight shows both values at 35 and a slider value of 1, matching a full bar.
        Assert.Equal("35", HpText(fight.playersHpBars[0]));
        Assert.Equal("/ 35", fight.playersHpBars[0].transform.GetChild(3).GetComponent<Text>().text);
        Assert.Equal(1f, fight.playersHpBars[0].GetComponent<Slider>().value);
        Assert.Equal("Angry kid", fight.foeSprites[0].sprite.name);
        Assert.True(fight.categoryBackground.activeSelf);
        Assert.Equal("Attack", fight.attackCategoryText.text);
        // Mushi is the first player asked to choose.
        Assert.True(Fight.Selecting(fight, "Mushi"));
    }

    [Fact]
    public void ChoosingWalksBothMenusForEachPlayer()
    {
        FightManager fight = Fight.Open();

        // Return on the category menu opens Attack, whose third slot is empty for Mushi.
        Fight.Press(KeyCode.Return);
        Assert.True(fight.inCategoryBackground.activeSelf);
        Assert.Equal(new[] { "Seduction", "Slap", "" }, fight.inCategoryTexts.Select(t => t.text));
        // Picking Slap passes the choice to Kabuto, back on the category menu.
        Fight.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(Fight.Selecting(fight, "Kabuto"));
        Assert.True(fight.categoryBackground.activeSelf);

        Fight.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal(new[] { "Attack", "Items", "" }, fight.inCategoryTexts.Select(t => t.text));
        // Once both players have chosen the turn runs, and Mushi's Slap is shown first.
        Fight.Press(KeyCode.Return);
        Assert.Equal("Mushi uses Slap", fight.actionDisplayer.text);
    }

    [Fact]
    public void KnifeThrowAnimatesBlinksAndCountsTheFoeDownBy12()
    {
        FightManager fight = Fight.Open();
        // The first line makes Mushi's choice through the lower category, and the second gives
        // Kabuto the first Attack skill.
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
        Fight.Press(KeyCode.Return, KeyCode.Return);

        Assert.Equal("Kabuto uses Knife throw", fight.actionDisplayer.text);
        // Exactly one Animator exists while the throw plays.
        Assert.Equal("Knife throw_0", Object.FindObjectsOfType<Animator>().Single().gameObject.name);
        // The order is checked in steps: the animation object goes away, the foe sprite is hidden,
        // then the hp text counts down to 28.
        Fight.Until(() => Object.FindObjectsOfType<Animator>().Length == 0);
        Fight.Until(() => !fight.foesSprites[0].activeSelf);
        Fight.Until(() => HpText(fight.foesHpBars[0]) == "28");
        Assert.Equal(28, FightManager.foes[0].hp);
        // The sprite is visible again once the countdown is over.
        Assert.True(fight.foesSprites[0].activeSelf);
    }

    [Fact]
    public void SeductionLowersTheFoesAttackWithItsLineAndIcon()
    {
        FightManager fight = Fight.Open();
        Fight.Press(KeyCode.Return, KeyCode.Return);
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);

        // The line is built with Translate.GetBuffAction, as the French test checks directly.
        Fight.Until(() => fight.actionDisplayer.text == "Angry kid's attack falls");
        Assert.Equal("-1_0", Object.FindObjectsOfType<Animator>().Single().gameObject.name);
        // The icon appears only after the "-1" animation.
        Fight.Until(() => fight.foesStatusIconManagers[0].statIcons[0].gameObject.activeSelf);
        Assert.Equal(-1, FightManager.foes[0].statModifiers[StatModifier.Stat.ATTACK].stage);
        Assert.Equal("ATTACK_DOWN", fight.foesStatusIconManagers[0].statIcons[0].sprite.name);
        // A single lowered stat fills only the first icon slot.
        Assert.False(fight.foesStatusIconManagers[0].statIcons[1].gameObject.activeSelf);
    }

    [Fact]
    public void TheFoeActsAfterThePlayers()
    {
        FightManager fight = Fight.Open();
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);

        // The foe acts only after both players have acted, and selection then goes back to Mushi.
        Fight.Until(() => fight.actionDisplayer.text.StartsWith("Angry kid uses"));
        Fight.Until(() => Fight.Selecting(fight, "Mushi"));
        bool punched = Player.players.Any(player => player.hp < player.maxHp);
        bool raged = FightManager.foes[0].statModifiers[StatModifier.Stat.ATTACK].stage == 1;
        // The foe either hurt a player or raised its attack by one stage, and exactly one of the
        // two must have happened.
        Assert.True(punched != raged);
    }

    [Fact]
    public void AFallenPlayerIsHiddenAndSkipped()
    {
        FightManager fight = Fight.Open(mushiHp: 200, kabutoHp: 1);
        // Kabuto starts at 1 hp, and turns repeat until it falls.
        Fight.ItemsUntil(fight, () => Player.players[1].hp == 0);

        Assert.False(fight.playersSprites[1].activeSelf);
        Assert.False(fight.playersHpBars[1].activeSelf);
        Fight.Until(() => Fight.Selecting(fight, "Mushi"));
        // One choice from Mushi is enough to run the turn because the fallen Kabuto is skipped.
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
        Assert.StartsWith("Angry kid uses", fight.actionDisplayer.text);

        // A foe that falls while another stands is removed and does not act.
        Foe second = new AngryKid { name = "Angry kid 2", hp = 1 };
        fight = Fight.Open(kidHp: 200, moreFoes: second);
        // Kabuto's only skill is Firecracker for this turn.
        Player.players[1].unlockedSkills = new List<string> { "Firecracker" };
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
        Fight.Until(() => Fight.Selecting(fight, "Mushi"));
        // The second foe, at 1 hp, is taken out of FightManager.foes and the turn returns to
        // Mushi.
        Assert.DoesNotContain(second, FightManager.foes);
    }

    [Fact]
    public void WinningWritesBackHpRevivesTheFallenAndGoesBack()
    {
        FightManager fight = Fight.Open(mushiHp: 200, kabutoHp: 1, kidHp: 6);
        Fight.ItemsUntil(fight, () => Player.players[1].hp == 0);
        Fight.Until(() => Fight.Selecting(fight, "Mushi"));
        // Mushi's hp before the last blow is kept so that the write-back can be compared.
        int mushiHp = Player.players[0].hp;
        // Mushi's Slap finishes the kid, who starts at 6 hp.
        Fight.Press(KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);

        Fight.Until(() => SceneManager.GetActiveScene().name == "Village");
        Assert.Equal(mushiHp, Player.players[0].hp);
        // The fallen Kabuto comes back at 1 hp after the win.
        Assert.Equal(1, Player.players[1].hp);
        Assert.Contains("BlockMarket", DialogueManager.deactivatedDialogues);

        // A countdown longer than the fixed wait still ends the fight before the fallen foe could act.
        fight = Fight.Open();
        // With the foe's defense at its lowest stage, the turn's damage outlasts the fixed wait.
        FightManager.foes[0].statModifiers[StatModifier.Stat.DEFENSE].stage = StatModifier.MIN_STAGE;
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
        // Waiting on either outcome lets the check below fail instead of hanging.
        Fight.Until(() => SceneManager.GetActiveScene().name == "Village" || fight.actionDisplayer.text.StartsWith("Angry kid uses"));
        Assert.Equal("Village", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameOverHealsFadesInAndGoesToTheCaveOnValidate()
    {
        FightManager fight = Fight.Open(mushiHp: 1, kabutoHp: 1);
        // With both players at 1 hp, turns repeat until the fight canvas is hidden.
        Fight.ItemsUntil(fight, () => !fight.fightCanevas.activeSelf);

        Assert.All(Player.players, player => Assert.Equal(player.maxHp, player.hp));
        // The game-over background must become fully opaque, within the limit given as the second
        // argument, before Return is accepted.
        Fight.Until(() => fight.gameOverBackground.color.a >= 1f, 120);
        Fight.Press(KeyCode.Return);
        Assert.Equal("Cave", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FrenchTextsThroughout()
    {
        FightManager fight = Fight.Open(language: SystemLanguage.French);

        Assert.Equal("Attaque", fight.attackCategoryText.text);
        Assert.Equal("Choisis une action pour Mushi", fight.actionDisplayer.text);
        Fight.Press(KeyCode.Return);
        Assert.Equal(new[] { "Séduction", "Gifle", "" }, fight.inCategoryTexts.Select(t => t.text));
        Fight.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
        Assert.Equal("Mushi utilise Gifle", fight.actionDisplayer.text);
        FightManager.BuffInfo buff = new FightManager.BuffInfo("Angry kid", StatModifier.Stat.ATTACK, -1);
        // The buff line keeps "de" before the name in French.
        Assert.Equal("L'attaque de Angry kid baisse", Translate.GetBuffAction(buff));
    }
}
