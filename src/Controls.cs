/*
 * Fight key bindings: Enter validates, arrows move.
 */
using UnityEngine;

public class Controls

{
    public static KeyCode validate = KeyCode.Return;
    public static KeyCode up = KeyCode.UpArrow;
    public static KeyCode down = KeyCode.DownArrow;
}
