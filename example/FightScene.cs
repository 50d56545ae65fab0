// The engine's part: the fight scene's objects, as its scene file would hold them, wired to FightManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class FightScene
{
    /// <summary>Loads the fight scene: whatever the last scene held is gone after this frame.</summary>
    public static void Open()
    {
        // LoadScene only records the name, and the scene changes at the end of a frame, so this
        // zero-length frame makes "Fight" active and clears the old scene's objects now. Objects
        // built before that frame would be cleared with the old scene.
        SceneManager.LoadScene("Fight");
        Application.RunFrame(0f);
    }

    /// <summary>Builds the scene's objects for Player.players and FightManager.foes; the engine calls Start on the next frame.</summary>
    public static FightManager Build()
    {
        // Player.players and FightManager.foes must be filled before this call. Each entry gets
        // its own HP bar, sprite and icon set, in list order, so index i of every per-fighter list
        // refers to the same fighter.
        GameObject canvas = new GameObject("FightCanvas");
        GameObject manager = new GameObject("FightManager");
        FightManager fight = manager.AddComponent<FightManager>();
        manager.AddComponent<SkillAnimator>();

        // The field name is spelled "fightCanevas" in FightManager, and everything shown on screen
        // hangs under this canvas, so hiding it hides the whole fight interface.
        fight.fightCanevas = canvas;
        fight.categoryBackground = Child("CategoryBackground", canvas);
        fight.attackCategoryText = TextChild("Attack", fight.categoryBackground);
        fight.itemsCategoryText = TextChild("Items", fight.categoryBackground);
        fight.inCategoryBackground = Child("InCategoryBackground", canvas);
        fight.inCategoryTexts = new List<Text>();
        for (int i = 0; i < 3; i++)
        {
            // These three texts start empty and get their words later. Their count also fixes how
            // many in-category cursor positions are made below.
            fight.inCategoryTexts.Add(TextChild("", fight.inCategoryBackground));
        }
        fight.actionDisplayer = TextChild("", canvas);
        fight.skillAnimationBackground = Child("SkillAnimationBackground", canvas);

        fight.cursor = Child("Cursor", canvas);
        // The category column sits at x -2 and the in-category column at x 1. Program.Draw pairs
        // each menu text with the position of the same index.
        fight.cursorCategoryPositions = Positions(canvas, 2, -2f);
        // Taking the count from inCategoryTexts keeps both lists the same length, since
        // Program.Menu indexes positions by text index.
        fight.cursorInCategoryPositions = Positions(canvas, fight.inCategoryTexts.Count, 1f);
        // The cursor starts on the first category, Attack. Draw treats an entry as pointed only
        // when the cursor position equals that entry's position exactly.
        fight.cursor.transform.position = fight.cursorCategoryPositions[0].position;

        fight.playersHpBars = new List<GameObject>();
        fight.playersSprites = new List<GameObject>();
        fight.playersStatusIconManagers = new List<StatusIconManager>();
        foreach (Player player in Player.players)
        {
            fight.playersHpBars.Add(HpBar(player.name, canvas));
            fight.playersSprites.Add(Child(player.name, canvas));
            fight.playersStatusIconManagers.Add(StatusIcons(player.name, canvas));
        }
        fight.foesHpBars = new List<GameObject>();
        fight.foesSprites = new List<GameObject>();
        // foeSprites holds the renderers of the objects in foesSprites. Players get no
        // SpriteRenderer, so Draw shows their object's name in place of a sprite name.
        fight.foeSprites = new List<SpriteRenderer>();
        fight.foesStatusIconManagers = new List<StatusIconManager>();
        foreach (Foe foe in FightManager.foes)
        {
            fight.foesHpBars.Add(HpBar(foe.name, canvas));
            GameObject sprite = Child(foe.name, canvas);
            fight.foesSprites.Add(sprite);
            fight.foeSprites.Add(sprite.AddComponent<SpriteRenderer>());
            fight.foesStatusIconManagers.Add(StatusIcons(foe.name, canvas));
        }

        // This object is not parented to the canvas, so hiding the canvas leaves it in place. Its
        // alpha of 0 keeps Draw's game-over line hidden until something raises it.
        fight.gameOverBackground = new GameObject("GameOverBackground").AddComponent<SpriteRenderer>();
        fight.gameOverBackground.color = new Color(1, 1, 1, 0);
        return fight;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Setting the parent also appends the child to the parent's children list, so GetChild
        // indexes follow creation order.
        child.transform.parent = parent.transform;
        return child;
    }

    private static Text TextChild(string text, GameObject parent)
    {
        // Every text object is named "Text", so callers tell them apart by list or child order,
        // never by name.
        Text component = Child("Text", parent).AddComponent<Text>();
        component.text = text;
        return component;
    }

    private static List<Transform> Positions(GameObject parent, int count, float x)
    {
        List<Transform> positions = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            Transform position = Child("CursorPosition", parent).transform;
            // Entries go down from y -3 in steps of 0.5; for example, index 2 gives y = -3 - 1 =
            // -4.
            position.position = new Vector3(x, -3f - 0.5f * i, 0);
            positions.Add(position);
        }
        return positions;
    }

    /// <summary>A slider whose children 2 and 3 are the HP and "/ max" texts.</summary>
    private static GameObject HpBar(string name, GameObject parent)
    {
        // The creation order below fixes the child indexes: 0 Background, 1 Fill Area, 2 and 3 the
        // texts. Draw reads children 2 and 3, so reordering these calls breaks it.
        GameObject bar = Child(name, parent);
        bar.AddComponent<Slider>();
        Child("Background", bar);
        Child("Fill Area", bar);
        TextChild("", bar);
        TextChild("", bar);
        return bar;
    }

    /// <summary>One hidden icon per stat, in the order of StatModifier.Stat.</summary>
    private static StatusIconManager StatusIcons(string name, GameObject parent)
    {
        StatusIconManager manager = Child(name, parent).AddComponent<StatusIconManager>();
        manager.statIcons = new List<SpriteRenderer>();
        // GetNames returns the names in the order of the enum's values (ATTACK 0, DEFENSE 1),
        // which matches the (int)stat index that DisplayStatModifierIcon uses.
        foreach (string stat in System.Enum.GetNames(typeof(StatModifier.Stat)))
        {
            GameObject icon = Child(stat, manager.gameObject);
            // Icons start hidden and are shown only once their stat's stage leaves 0.
            icon.SetActive(false);
            manager.statIcons.Add(icon.AddComponent<SpriteRenderer>());
        }
        return manager;
    }
}
