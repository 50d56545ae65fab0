/*
 * Looks up English strings in a table per language and returns the English text when the language
 * or the string has no entry. GetBuffAction builds a stat-change line in English and then
 * translates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Translate

{
    #region Translate attributes

    /// <summary>
    /// The player's language, the system's by default. The code's own strings are English, so a
    /// language with no table shows them as they are.
    /// </summary>
    public static SystemLanguage language = Application.systemLanguage;

    /// <summary>
    /// Keys are the exact English strings, including "{0}" placeholders; any string missing here is
    /// shown in English.
    /// </summary>
    private static Dictionary<SystemLanguage, Dictionary<string,string>> tables = new Dictionary<SystemLanguage, Dictionary<string,string>>{
        {SystemLanguage.French, new Dictionary<string,string>{
            {"Attack", "Attaque"},
            {"Items", "Objets"},
            {"uses", "utilise"},
            {"Select an action for", "Choisis une action pour"},
            {"Slap", "Gifle"},
            {"Seduction", "Séduction"},
            {"Knife throw", "Lancer de couteau"},
            {"Punch", "Coup de poing"},
            {"Tantrum", "Caprice"},
            {"{0}'s attack rises", "L'attaque de {0} augmente"},
            {"{0}'s attack falls", "L'attaque de {0} baisse"},
            {"{0}'s defense rises", "La défense de {0} augmente"},
            {"{0}'s defense falls", "La défense de {0} baisse"}
        }}
    };

    #endregion

    #region Translate methods

    public static string translate(string text)

    {
        Dictionary<string,string> table;
        // Both the language and the exact, case-sensitive text must be found; otherwise the text
        // comes back unchanged.
        if(tables.TryGetValue(language, out table) && table.ContainsKey(text)){
            return table[text];
        }
        return text;
    }

    public static string GetBuffAction(FightManager.BuffInfo buffInfo)

    {
        // For example, ATTACK with modifier 1 gives "{0}'s attack rises", which is "L'attaque de
        // {0} augmente" in French before Format fills in the target. A modifier of 0 or less gives
        // "falls".
        string line = "{0}'s "+buffInfo.stat.ToString().ToLower()+(buffInfo.modifier > 0 ? " rises" : " falls");
        return string.Format(translate(line), buffInfo.target);
    }

    #endregion

}
