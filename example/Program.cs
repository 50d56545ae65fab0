// The engine's part: opens the fight scene, runs frames in real time with the terminal's keys and draws the
// screen as text whenever it changes. Exits once another scene is loaded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Open must run before Build; otherwise the objects Build makes would be cleared when the
        // scene load takes effect.
        FightScene.Open();
        // GetBackFromFight loads this scene, and that load ends the loop below.
        SceneChanger.sceneBeforeFight = "Village";
        FightManager fight = FightScene.Build();
        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        // The loop stops as soon as any other scene becomes active, whether the one set above or
        // Cave.
        while (SceneManager.GetActiveScene().name == "Fight")
        {
            // deltaTime is the real time measured since the last frame, including drawing time, so
            // game time and WaitForSeconds follow the wall clock rather than a fixed 16 ms.
            Thread.Sleep(16);
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Application.RunFrame(deltaTime, Keys());
            string screen = Draw(fight);
            // The console is redrawn only when the text changes, which avoids clearing it every
            // frame.
            if (screen != shown)
            {
                Console.Clear();
                Console.Write(screen);
                shown = screen;
            }
        }
        Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);
    }

    private static KeyCode[] Keys()
    {
        List<KeyCode> keys = new List<KeyCode>();
        // This drains every waiting key, so a frame receives all keys pressed since the last one;
        // keys other than these three are dropped. The engine stores them in a set, so two Down
        // presses in one frame count once.
        while (Console.KeyAvailable)
        {
            switch (Console.ReadKey(true).Key)
            {
                case ConsoleKey.Enter: keys.Add(KeyCode.Return); break;
                case ConsoleKey.UpArrow: keys.Add(KeyCode.UpArrow); break;
                case ConsoleKey.DownArrow: keys.Add(KeyCode.DownArrow); break;
            }
        }
        return keys.ToArray();
    }

    /// <summary>The screen as text: fighters, menu, action line, animation and game-over fade.</summary>
    public static string Draw(FightManager fight)
    {
        StringBuilder screen = new StringBuilder();
        if (fight.fightCanevas.activeInHierarchy)
        {
            // Foes come first, then players, and the three lists are joined in that same order, so
            // index i is one fighter. This relies on Build having made equal counts.
            List<GameObject> sprites = fight.foesSprites.Concat(fight.playersSprites).ToList();
            List<StatusIconManager> icons = fight.foesStatusIconManagers.Concat(fight.playersStatusIconManagers).ToList();
            List<GameObject> bars = fight.foesHpBars.Concat(fight.playersHpBars).ToList();
            for (int i = 0; i < bars.Count; i++)
            {
                SpriteRenderer renderer = sprites[i].GetComponent<SpriteRenderer>();
                // A hidden sprite becomes six spaces, a renderer with a sprite shows that sprite's
                // name, and otherwise the object's name, which is the fighter's name, is shown.
                string sprite = !sprites[i].activeInHierarchy ? "      " : renderer != null && renderer.sprite != null ? "[" + renderer.sprite.name + "]" : "[" + sprites[i].name + "]";
                // For example, a slider value of 0.25 becomes 2.5, which Math.Round's default
                // to-even rule turns into 2, giving "[##........]".
                string hp = bars[i].activeInHierarchy
                    ? bars[i].transform.GetChild(2).GetComponent<Text>().text + " " + bars[i].transform.GetChild(3).GetComponent<Text>().text
                      + " [" + new string('#', (int)Math.Round(bars[i].GetComponent<Slider>().value * 10)).PadRight(10, '.') + "]"
                    : "";
                // Only icons whose object is active are listed, by their sprite's name.
                string stats = string.Join(" ", icons[i].statIcons.Where(icon => icon.gameObject.activeInHierarchy).Select(icon => icon.sprite.name));
                screen.AppendLine($"{bars[i].name,-10} {sprite,-12} {hp,-22} {stats}");
            }
            screen.AppendLine();
            Menu(screen, fight, new List<Text> { fight.attackCategoryText, fight.itemsCategoryText }, fight.cursorCategoryPositions);
            Menu(screen, fight, fight.inCategoryTexts, fight.cursorInCategoryPositions);
            screen.AppendLine();
            screen.AppendLine(fight.actionDisplayer.text);
            if (fight.skillAnimationBackground.activeInHierarchy)
            {
                // Lists the names of all active scene objects that carry an Animator while the
                // animation background is shown.
                screen.AppendLine("* " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Animator>().Select(a => a.gameObject.name)) + " *");
            }
        }
        if (fight.gameOverBackground.color.a > 0)
        {
            // Alpha is capped at 1 for display; for example, 0.5 shows 50%.
            screen.AppendLine($"GAME OVER ({(int)(Math.Min(fight.gameOverBackground.color.a, 1f) * 100)}%)");
        }
        screen.AppendLine();
        screen.AppendLine("Up/Down: move   Enter: validate");
        return screen.ToString();
    }

    private static void Menu(StringBuilder screen, FightManager fight, List<Text> texts, List<Transform> positions)
    {
        for (int i = 0; i < texts.Count; i++)
        {
            if (texts[i].gameObject.activeInHierarchy)
            {
                // Vector3 equality is exact field by field, so the cursor must be placed on the
                // very value of a position.
                bool pointed = fight.cursor.activeInHierarchy && fight.cursor.transform.position.Equals(positions[i].position);
                screen.AppendLine((pointed ? " > " : "   ") + texts[i].text);
            }
        }
    }
}
