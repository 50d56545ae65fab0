/*
 * A static roster of the two playable fighters, shared across scenes.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Player : Fighter

{
    public static List<Player> players = new List<Player>{
        new Mushi(), new Kabuto()
    };
    public List<string> unlockedSkills = new List<string>();
}
