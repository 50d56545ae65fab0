using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger

{
    /// <summary>
    /// The scene a fight was opened from, set by whoever opens the fight.
    /// </summary>
    public static string sceneBeforeFight;

    public static void GetBackFromFight()

    {
        SceneManager.LoadScene(SceneChanger.sceneBeforeFight);
    }

    public static void Cave()

    {
        SceneManager.LoadScene("Cave");
    }
}
