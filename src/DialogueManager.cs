using System.Collections.Generic;
using UnityEngine;

public class DialogueManager

{
    /// <summary>
    /// Names of the dialogues that no longer play, kept across scenes.
    /// </summary>
    public static List<string> deactivatedDialogues = new List<string>();
}
