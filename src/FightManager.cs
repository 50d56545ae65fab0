/*
 * Runs a turn-based fight screen. Start copies Player.players into alivePlayers and links each
 * fighter's name to its HP bar, sprite and status icons by list position, then starts TurnsLoop.
 * Each turn, every alive player picks an action through a two-level menu, first a category and
 * then an entry. The chosen player actions play in selection order, followed by one action from
 * each foe. Skills do not touch the UI; they fill the static damageInfos and buffInfos queues,
 * which ApplySkillEffects empties and animates after each action.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FightManager : MonoBehaviour

{
    #region Lists and Dicts for turn setup

    /// <summary>
    /// Actions chosen this turn, in alivePlayers order; its Count is also the index of the player
    /// who is choosing next.
    /// </summary>
    private List<PlayerAction> playerActions = new List<PlayerAction>();
    /// <summary>
    /// Filled in two steps: the category in ValidateCategory, then the action and player in
    /// ValidateInCategory, where it is added and reset.
    /// </summary>
    private PlayerAction currentPlayerAction = new PlayerAction("", "", null);

    /// <summary>
    /// The list the menu scrolls through. It refers to either PlayerAction.actionCategories or the
    /// choosing player's unlockedSkills, not a copy.
    /// </summary>
    private List<string> currentActionList;
    /// <summary>
    /// Index into currentActionList of the highlighted entry.
    /// </summary>
    private int currentActionIndex;
    /// <summary>
    /// Visible slot of the cursor; currentActionIndex minus this value is the scroll offset.
    /// </summary>
    private int currentCursorPosition;

    /// <summary>
    /// Keyed by fighter name, as are nameToSprite and statusIconManagers, so a repeated name
    /// overwrites the earlier entry.
    /// </summary>
    private Dictionary<string,GameObject> nameToHpBar = new Dictionary<string,GameObject>();
    private Dictionary<string,GameObject> nameToSprite = new Dictionary<string,GameObject>();
    private Dictionary<string,StatusIconManager> statusIconManagers = new Dictionary<string,StatusIconManager>();
    /// <summary>
    /// Order sets which player chooses first and which HP bar and sprite index each player uses;
    /// TurnsLoop runs while this is non-empty.
    /// </summary>
    private List<Player> alivePlayers = new List<Player>();
    private List<Player> deadPlayers = new List<Player>();
    /// <summary>
    /// Read by RemoveBlockers after a win.
    /// </summary>
    private List<Foe> deadFoes = new List<Foe>();

    #endregion

    #region Component references

    public GameObject cursor;
    public Text attackCategoryText;
    public Text itemsCategoryText;
    public List<Text> inCategoryTexts;
    public Text actionDisplayer;
    public List<GameObject> playersHpBars;
    public List<GameObject> foesHpBars;
    public List<GameObject> playersSprites;
    public List<GameObject> foesSprites;
    /// <summary>
    /// One position per category, indexed by currentCursorPosition.
    /// </summary>
    public List<Transform> cursorCategoryPositions = new List<Transform>();
    /// <summary>
    /// Its Count also limits the cursor slot in CursorDown, in both the category menu and the
    /// in-category menu.
    /// </summary>
    public List<Transform> cursorInCategoryPositions = new List<Transform>();

    /// <summary>
    /// Index-aligned with foes by LoadFoeSprites, like foesHpBars, foesSprites and
    /// foesStatusIconManagers.
    /// </summary>
    public List<SpriteRenderer> foeSprites;
    public GameObject categoryBackground;
    public GameObject inCategoryBackground;
    public GameObject skillAnimationBackground;
    public List<StatusIconManager> foesStatusIconManagers;
    public List<StatusIconManager> playersStatusIconManagers;
    public SpriteRenderer gameOverBackground;

    public GameObject fightCanevas;


    #endregion

    // Fight state datas
    #region Static class-attributes

    public static List<Foe> foes = new List<Foe>{
        new AngryKid()
    };
    /// <summary>
    /// Filled by Fighter.DealDamages during a skill and emptied by ApplyDamages.
    /// </summary>
    public static Queue<DamageInfo> damageInfos = new Queue<DamageInfo>();
    /// <summary>
    /// Filled by Fighter.ModifyStat and emptied by DisplayBuffs.
    /// </summary>
    public static Queue<BuffInfo> buffInfos = new Queue<BuffInfo>();

    #endregion

    #region Fight state classes
    /// <summary>
    /// Snapshot of a target's HP after a hit; LowerHps counts the displayed number down to
    /// newHpValue.
    /// </summary>
    public struct DamageInfo

    {
        public string damageReceiver;
        public int newHpValue;
        public int maxHp;

        public DamageInfo(string _damageReceiver, int _newHpValue, int _maxHp){
            this.damageReceiver = _damageReceiver;
            this.newHpValue = _newHpValue;
            this.maxHp = _maxHp;
        }

    }

    public struct StatusInfo

    {

        public string statusReceiver;
        public string statusName;

        public StatusInfo(string _statusReceiver, string _statusName){
            this.statusReceiver = _statusReceiver;
            this.statusName = _statusName;
        }
    }

    /// <summary>
    /// modifier is the stage change, e.g. -1 from Seduction, and it also names the animation
    /// DisplayBuff plays.
    /// </summary>
    public struct BuffInfo

    {
        public string target;
        public StatModifier.Stat stat;
        public int modifier;

        public BuffInfo(string _target, StatModifier.Stat _stat, int _modifier){
            this.target = _target;
            this.stat = _stat;
            this.modifier = _modifier;
        }

    }

    #endregion

    #region Player action class

    private struct PlayerAction

    {
        public static List<string> actionCategories;
        public string actionCategory;
        public string selectedAction;
        public Player player;


        public PlayerAction(string _actionCategory, string _selectedAction, Player _player){
            this.actionCategory = _actionCategory;
            this.selectedAction = _selectedAction;
            this.player = _player;
        }

        static PlayerAction()
        {
            // These strings are compared literally with "Attack" in ValidateCategory and
            // PlayPlayerAction, and their order matches cursorCategoryPositions.
            PlayerAction.actionCategories = new List<string>(new string[]{"Attack","Items"});
        }

    }

    #endregion

    #region Game opening methods

    void Start()

    {
        // alivePlayers must be filled first, because the setup calls below index it.
        foreach(Player player in Player.players){
            this.alivePlayers.Add(player);
        }
        this.currentActionList = PlayerAction.actionCategories;
        DisplayCategories();
        FillFightersDicts();
        InitiateHealthBars();
        LoadFoeSprites();
        FillStatusIconManagers();
        TranslateCategories();
        StartCoroutine("TurnsLoop");
    }

    void Update()

    {
    
    }

    private void TranslateCategories()

    {
        // Translates the text set in the scene, so this must run only once.
        this.attackCategoryText.text = Translate.translate(this.attackCategoryText.text);
        this.itemsCategoryText.text = Translate.translate(this.itemsCategoryText.text);
    }

    private void FillStatusIconManagers()

    {
        for(int i = 0; i < Player.players.Count; i++){
            this.statusIconManagers[this.alivePlayers[i].name] = this.playersStatusIconManagers[i];
        }

        for(int i = 0; i < foes.Count; i++){
            this.statusIconManagers[foes[i].name] = this.foesStatusIconManagers[i];
        }

    }

    private void LoadFoeSprites()

    {
        for(int i = 0; i < FightManager.foes.Count; i++){
            // The sprite asset must carry exactly the foe's name under this Resources folder.
            this.foeSprites[i].sprite = Resources.Load<Sprite>("Sprites/FightInterface/Foes/"+FightManager.foes[i].name);
        }
    }

    private void InitiateHealthBars()

    {
        for(int i = 0; i < foes.Count; i++){
            // Child 2 holds the current HP and child 3 holds "/ max"; LowerHps parses child 2 back
            // as an int, so it must hold digits only.
            this.foesHpBars[i].transform.GetChild(2).GetComponent<Text>().text = foes[i].hp.ToString();
            this.foesHpBars[i].transform.GetChild(3).GetComponent<Text>().text = "/ "+foes[i].maxHp.ToString();
            this.UpdateHpBarSlider(this.foesHpBars[i], foes[i].hp, foes[i].maxHp);
        }

        for(int i = 0; i < this.alivePlayers.Count; i++){
            this.playersHpBars[i].transform.GetChild(2).GetComponent<Text>().text = this.alivePlayers[i].hp.ToString();
            this.playersHpBars[i].transform.GetChild(3).GetComponent<Text>().text = "/ "+this.alivePlayers[i].maxHp.ToString();
            this.UpdateHpBarSlider(this.playersHpBars[i], alivePlayers[i].hp, this.alivePlayers[i].maxHp);
        }
    }

    private void FillFightersDicts()

    {
        for(int i = 0; i < foes.Count; i++){
            this.nameToHpBar[foes[i].name] = this.foesHpBars[i];
            this.nameToSprite[foes[i].name] = this.foesSprites[i];
        }

        for(int i = 0; i < this.alivePlayers.Count; i++){
            this.nameToHpBar[this.alivePlayers[i].name] = this.playersHpBars[i];
            this.nameToSprite[this.alivePlayers[i].name] = this.playersSprites[i];
        }
    }

    #endregion

    #region Turn methods

    private IEnumerator TurnsLoop()

    {
        while(this.alivePlayers.Count > 0){
            yield return this.PlayTurn();
        }
    }

    private IEnumerator PlayTurn()

    {
        this.playerActions = new List<PlayerAction>();
        // Each SelectPlayerAction call fills one entry, so two alive players means two menu
        // passes.
        while(this.playerActions.Count < this.alivePlayers.Count){
            yield return this.SelectPlayerAction();
        }
        this.categoryBackground.SetActive(false);
        this.attackCategoryText.gameObject.SetActive(false);
        this.itemsCategoryText.gameObject.SetActive(false);
        this.cursor.SetActive(false);

        // Player actions resolve before any foe acts, and each one waits until its effects finish.
        foreach(PlayerAction playerAction in this.playerActions){
            yield return this.PlayPlayerAction(playerAction);
        }
        foreach(Foe foe in foes){
            yield return this.PlayFoeAction(foe);
        }
        // The cursor is hidden while actions play and shown again for the next selection.
        this.cursor.SetActive(true);
    }

    private void RemoveBlockers()

    {
        foreach(Foe foe in this.deadFoes){

            // For each defeated foe named "Angry kid", "BlockMarket" is added to
            // DialogueManager.deactivatedDialogues.
            if(foe.name == "Angry kid"){
                DialogueManager.deactivatedDialogues.Add("BlockMarket");
            }
        }
    }

    private IEnumerator WinFight()

    {

        // Copies the fight HP back into Player.players by name, so the damage carries over after
        // the fight.
        foreach(Player alivePlayer in this.alivePlayers){
            Player.players.Find(player => player.name == alivePlayer.name).hp = alivePlayer.hp;
        }

        foreach(Player deadPlayer in this.deadPlayers){
            // Defeated players come back with 1 HP.
            Player.players.Find(player => player.name == deadPlayer.name).hp = 1;
        }

        this.RemoveBlockers();
        SceneChanger.GetBackFromFight();
        yield return null;
    }

    private IEnumerator KillFoe(Foe foe)

    {
        // HP is restored before removal, so the shared Foe object starts full if it is used again.
        foe.hp = foe.maxHp;
        foes.Remove(foe);
        this.deadFoes.Add(foe);
        // Removing the last foe ends the fight as a win.
        if(foes.Count == 0){
            yield return this.WinFight();
        }
    }

    private IEnumerator KillPlayer(Player player)

    {
        // The player's sprite and HP bar are hidden, and moving the player to deadPlayers takes
        // them out of action selection.
        this.nameToSprite[player.name].SetActive(false);
        this.nameToHpBar[player.name].SetActive(false);

        this.alivePlayers.Remove(player);
        this.deadPlayers.Add(player);

        yield return null;
    }

    #endregion

    #region Damage methods

    private void UpdateHpBarSlider(GameObject hpBar, int currentHpValue, int maxHp)

    {
        // The float cast keeps the fraction: 15/30 gives 0.5 instead of 0.
        hpBar.GetComponent<Slider>().value = (float)currentHpValue/maxHp;
    }

    /// <summary>
    /// Lowers the shown number one point per step, waiting 1/hpDiff seconds each time, so the count
    /// takes about one second whatever the damage. For 30 to 18 that is 12 steps of 1/12 s. Equal
    /// values skip the loop, so no division by zero happens.
    /// </summary>
    private IEnumerator LowerHps(GameObject hpBar, int newHpValue, int maxHp)

    {
        Text hpDisplayer = hpBar.transform.GetChild(2).GetComponent<Text>();
        int currentHpValue = int.Parse(hpDisplayer.text);
        int hpDiff = currentHpValue - newHpValue;

        while(currentHpValue != newHpValue){
            hpDisplayer.text = (--currentHpValue).ToString();
            this.UpdateHpBarSlider(hpBar, newHpValue, maxHp);
            yield return new WaitForSeconds(1f/hpDiff);

        }

    }

    /// <summary>
    /// Turns the sprite off and on twice at 0.15 s intervals, about 0.45 s in all.
    /// </summary>
    private IEnumerator BlinkEffect(string target)

    {
        GameObject targetSprite = this.nameToSprite[target];
        targetSprite.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        targetSprite.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        targetSprite.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        targetSprite.SetActive(true);
    }

    /// <summary>
    /// Restores every player to full HP, hides the fight UI, fades in the game-over image, waits
    /// for the validate key, then loads the cave scene.
    /// </summary>
    private IEnumerator GameOver()

    {
        foreach(Player player in Player.players){
            player.hp = player.maxHp;
        }
        this.fightCanevas.SetActive(false);
        this.cursor.SetActive(false);
        // Alpha grows by 0.01 per frame, so full opacity takes 100 frames.
        while(this.gameOverBackground.color.a < 1){
            this.gameOverBackground.color = new Color(1,1,1,this.gameOverBackground.color.a + 0.01f);
            yield return null;
        }

        // GetKeyDown is true only in the frame of the press, so the key is polled once per frame.
        while(!Input.GetKeyDown(Controls.validate)){
            yield return null;
        }
        SceneChanger.Cave();
    }

    private IEnumerator ApplyDamage(DamageInfo damageInfo)

    {
        // The blink is started without being awaited, so it runs while the HP counts down.
        StartCoroutine("BlinkEffect", damageInfo.damageReceiver);
        GameObject hpBar = this.nameToHpBar[damageInfo.damageReceiver];
        yield return this.LowerHps(hpBar, damageInfo.newHpValue, damageInfo.maxHp);

        // ToList iterates a copy because KillFoe removes from foes.
        foreach(Foe foe in foes.ToList<Foe>()){
            // Checks every fighter for 0 HP, not only the damage receiver, because one skill can
            // hit several targets.
            if(foe.hp == 0){
                yield return this.KillFoe(foe);
            }
        }

        foreach(Player alivePlayer in this.alivePlayers.ToList<Player>()){
            if(alivePlayer.hp == 0){
                yield return this.KillPlayer(alivePlayer);
            }
        }

        // When no players remain, the game-over sequence runs before this coroutine ends.
        if(alivePlayers.Count == 0){
            yield return this.GameOver();
        }
    }

    private IEnumerator ApplyDamages()

    {
        // Coroutine handles are kept so that each damage can be awaited after it was started.
        List<Coroutine> damages = new List<Coroutine>();
        while(FightManager.damageInfos.Count != 0){
            // Every damage entry starts at once; the action ends after the fixed 1.25 s wait below
            // and once every entry, deaths included, is over.
            damages.Add(this.StartCoroutine("ApplyDamage", FightManager.damageInfos.Dequeue()));
        }

        yield return new WaitForSeconds(1.25f);
        foreach(Coroutine damage in damages){
            yield return damage;
        }
    }

    /// <summary>
    /// Sends each stat's current stage to the icon manager found by the fighter's name.
    /// </summary>
    private void RefreshFighterIcons(Fighter fighter)

    {
        foreach(StatModifier.Stat stat in fighter.statModifiers.Keys){
            this.statusIconManagers[fighter.name].DisplayStatModifierIcon(stat, fighter.statModifiers[stat].stage);
        }
    }

    private void RefreshIcons()

    {
        // Includes defeated players, whose icon managers were registered at Start.
        foreach(Player player in Player.players){
            this.RefreshFighterIcons(player);
        }

        foreach(Foe foe in foes){
            this.RefreshFighterIcons(foe);
        }
    }

    /// <summary>
    /// Shows the buff text, then plays the animation named by the modifier, e.g. "-1", from the
    /// StatModifier folder, then pauses for one second.
    /// </summary>
    private IEnumerator DisplayBuff(BuffInfo buffInfo)

    {
        this.DisplayBuffAction(buffInfo);
        yield return this.AnimateSkill(buffInfo.modifier.ToString(), "StatModifier");
        yield return new WaitForSeconds(1f);
    }

    private IEnumerator DisplayBuffs()

    {
        // The short pause happens only when at least one buff is waiting.
        if(FightManager.buffInfos.Count != 0){
            yield return new WaitForSeconds(0.25f);
        }

        while(FightManager.buffInfos.Count != 0){
            yield return this.DisplayBuff(FightManager.buffInfos.Dequeue());
        }
    }

    /// <summary>
    /// Order is damage first, then buffs one at a time, then icon refresh, so the icons show stages
    /// after every change from the action.
    /// </summary>
    private IEnumerator ApplySkillEffects()

    {
        
        if(FightManager.damageInfos.Count > 0){
            yield return this.ApplyDamages();
        }

        yield return this.DisplayBuffs();
        this.RefreshIcons();
    }

    #endregion

    #region Display methods

    private void DisplayAction(string user, string action)

    {
        this.actionDisplayer.text = user+" "+Translate.translate("uses")+" "+Translate.translate(action);
    }

    private void DisplayBuffAction(BuffInfo buffInfo)

    {
        actionDisplayer.text = Translate.GetBuffAction(buffInfo);
    }

    private void DisplayPlayerSelectAction(string player)

    {
        this.actionDisplayer.text = Translate.translate("Select an action for")+" "+player;
    }

    #endregion

    #region Action methods

    private IEnumerator AnimateSkill(string skillName, string user)

    {
        this.skillAnimationBackground.SetActive(true);
        // Uses the SkillAnimator on this same GameObject; the background is visible only while the
        // animation plays.
        yield return GetComponent<SkillAnimator>().AnimateSkill(skillName, user);
        this.skillAnimationBackground.SetActive(false);
    }

    private IEnumerator PlayPlayerAction(PlayerAction playerAction)

    {
        DisplayAction(playerAction.player.name, playerAction.selectedAction);

        // Only "Attack" runs a skill; any other category only shows the action text.
        if(playerAction.actionCategory == "Attack"){
            yield return AnimateSkill(playerAction.selectedAction, playerAction.player.name);
            // All current foes and an empty player list are passed; the skill method picks its own
            // target, e.g. Knife throw hits targetedFoes[0].
            playerAction.player.UseSkill(new Fighter.SkillInfos(playerAction.selectedAction, new List<Player>(), FightManager.foes));
            yield return ApplySkillEffects();
        }
    }

    private IEnumerator PlayFoeAction(Foe foe)

    {
        // The foe picks the skill and targets itself from the alive players and the foes.
        Fighter.SkillInfos skillInfos = foe.ChooseSkill(this.alivePlayers, FightManager.foes);
        DisplayAction(foe.name, skillInfos.skillName);
        yield return AnimateSkill(skillInfos.skillName, foe.name);
        foe.UseSkill(skillInfos);
        yield return ApplySkillEffects();
    }

    #endregion

    #region Input methods

    private IEnumerator SelectPlayerAction()

    {
        // playerActions.Count points to the first alive player without an action this turn.
        this.DisplayPlayerSelectAction(alivePlayers[this.playerActions.Count].name);
        this.DisplayCategories();
        yield return this.SelectActionCategory();
        yield return this.SelectActionInCategory();
    }

    private IEnumerator SelectActionCategory()

    {
        while(!Input.GetKeyDown(Controls.validate)){
            if(Input.GetKeyDown(Controls.down)){
                this.CursorDown(this.cursorCategoryPositions);
            }
            if(Input.GetKeyDown(Controls.up)){
                this.CursorUp(this.cursorCategoryPositions);
            }
            yield return null;
        }
        // Waiting one frame keeps the same validate press from also confirming the next menu,
        // since GetKeyDown stays true for the whole frame.
        yield return null;
        this.ValidateCategory();
    }

    private void ValidateCategory()

    {
        // The category is read before currentActionList changes to the entry list below.
        this.currentPlayerAction.actionCategory = this.currentActionList[currentActionIndex];

        if(this.currentPlayerAction.actionCategory == "Attack"){
            // For "Attack" the menu switches to the player's unlocked skills; any other category
            // keeps the category list as its entries.
            this.currentActionList = this.alivePlayers[this.playerActions.Count].unlockedSkills;
        }

        this.currentCursorPosition = 0;

        this.cursor.transform.position = this.cursorInCategoryPositions[currentCursorPosition].position;
        this.currentActionIndex = 0;

        // This blanks the slot texts; DisplayInCategoryTexts refills them every frame while the
        // menu is open.
        this.DisplayInCategories();
    }

    private IEnumerator SelectActionInCategory()

    {   
        while(!Input.GetKeyDown(Controls.validate)){
            if(Input.GetKeyDown(Controls.down)){
                this.CursorDown(this.cursorInCategoryPositions);
            }
            if(Input.GetKeyDown(Controls.up)){
                this.CursorUp(this.cursorInCategoryPositions);
            }
            this.DisplayInCategoryTexts();

            yield return null;
        }
        yield return null;
        this.ValidateInCategory();
    }

    private void DisplayInCategoryTexts()

    {

        // First entry shown. With index 4 and cursor slot 2, the slots show entries 2, 3, 4 and so
        // on.
        int displayIndex = currentActionIndex - currentCursorPosition;

        // Stops at the end of the list; slots beyond it keep the blank text set by
        // DisplayInCategories.
        for(int i = 0; i < inCategoryTexts.Count && displayIndex+i < this.currentActionList.Count; i++){
            inCategoryTexts[i].text = Translate.translate(this.currentActionList[displayIndex+i]);
        }
    }

    private void CursorDown(List<Transform> menuPositions)

    {
        // At the last entry nothing moves.
        if(currentActionIndex+1 >= this.currentActionList.Count){
            return;
        }

        currentActionIndex++;
        // The cursor moves while free slots remain; past that, only the index grows and the list
        // scrolls under a fixed cursor.
        if(currentCursorPosition+1 < cursorInCategoryPositions.Count){
            currentCursorPosition++;
            this.cursor.transform.position = menuPositions[this.currentCursorPosition].position;
        }
    }

    private void CursorUp(List<Transform> menuPositions)

    {
        // At the first entry nothing moves.
        if(currentActionIndex == 0){
            return;
        }

        currentActionIndex--;
        // At the top slot the cursor stays put and the list scrolls back.
        if(currentCursorPosition > 0){
            currentCursorPosition--;
            this.cursor.transform.position = menuPositions[this.currentCursorPosition].position;
        }
    }

    private void ValidateInCategory()

    {
        this.currentPlayerAction.selectedAction = this.currentActionList[currentActionIndex];
        this.currentPlayerAction.player = this.alivePlayers[this.playerActions.Count];
        // The struct is added by value, so resetting it afterwards leaves the stored action
        // unchanged.
        this.playerActions.Add(currentPlayerAction);

        this.currentPlayerAction = new PlayerAction("", "", null);

        this.currentActionList = PlayerAction.actionCategories;
        DisplayCategories();

        this.currentActionIndex = 0;
        this.currentCursorPosition = 0;
        // Index and cursor are both 0 here, so the cursor returns to the first category.
        this.cursor.transform.position = cursorCategoryPositions[currentActionIndex].position;
    }

    #endregion

    #region UI methods

    private void DisplayCategories()

    {
        // Shows the category menu and hides the skill backdrop and every in-category slot.
        this.skillAnimationBackground.SetActive(false);
        this.inCategoryBackground.SetActive(false);
        categoryBackground.SetActive(true);
        this.attackCategoryText.gameObject.SetActive(true);
        this.itemsCategoryText.gameObject.SetActive(true);

        foreach(Text inCategoryText in this.inCategoryTexts){
            inCategoryText.gameObject.SetActive(false);
        }
    }

    private void DisplayInCategories()

    {
        categoryBackground.SetActive(false);
        this.inCategoryBackground.SetActive(true);

        foreach(Text inCategoryText in inCategoryTexts){
            inCategoryText.text = "";
            inCategoryText.gameObject.SetActive(true);
        }


    }
    #endregion
}
