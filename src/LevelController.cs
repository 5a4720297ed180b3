/*
 * Tracks the current level's goal and checks it every frame while the game is in Play. Start takes
 * the level's goal, optional time limit and forbidden action from the static list that LoadLevels
 * fills, builds HUD panels for them and enables enemies by level number. Player and pickup code
 * raise the counters through the properties, and each raise also adds to the score. Update
 * refreshes the HUD labels and ends the level as completed or failed, or it resets every counter
 * when a forbidden action is seen. SetLevel reads that list, so LoadLevels must have run before
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	public static LevelController instance;

    /// <summary>
    /// Counts from 1. SetLevel clamps it to MaxLevels and reads levels[currentLevel - 1].
    /// </summary>
    public static int currentLevel = 1;

	//special count
	private int enemyAvoided = 0;
	private int enemyKilled = 0;
	//special count

	//helper variables
	private float timer = 0;
	private int lightsCollected = 0;
	private int score = 0;
	//helper variables

	private UILabel [] labels;
	private LevelData.LevelType type;
	private LevelData.Withouts without;
	private LevelData.Withins within;
	private int typeTarget = 0;
	private int withinTarget = 0;

	public AudioClip levelFinishClip;
	public AudioClip levelFailedClip;

	public GameObject runnableEnemy;
	public GameObject flyingEnemy;

	private static List<LevelData> levels;
	public bool isLevelCleared;

	void Start () {
		instance = this;
		SetLevel ();
		SetDifficulty ();
	}

	public int EnemyAvoided{
		get{ return enemyAvoided;}
		// Every set adds 100 points no matter what value is written, so callers use ++.
		set{ enemyAvoided = value; score+=100;}
	}

	public int EnemyKilled{
		get{ return enemyKilled;}
		// A kill also clears the avoid count, so an AvoidEnemy goal starts again from zero after
		// each kill.
		set{ enemyKilled = value; enemyAvoided = 0; score+=75;}
	}

	public int LightsCollected{
		get{ return lightsCollected;}
		set{ lightsCollected = value; score+=150;}
	}

	public int Score{
		get{ return score;}
		set{ score = value;}
	}

	public void LevelCompleted(){

		GameState.state = GameState.States.Over;
		PlayerController.instance.playerState = PlayerStates.Die;
		PlayerController.instance.jumpKey = false;

		Destroy (HudUI.instance.gameObject);
		// Enemies die 0.7 seconds from now, before the score UI appears at 1 second.
		Invoke ("KillAllEnemies", 0.7f);

		// Unlocks the next level only when this level is the highest one reached, so finishing
		// level 2 while level 5 is saved keeps 5.
		if (PlayerPrefs.GetInt ("Level", 1) <= currentLevel) {
			PlayerPrefs.SetInt ("Level", currentLevel + 1);
		}


		isLevelCleared = true;
		Invoke ("ShowScoreUI", 1f);

		if (levelFinishClip) {
			AudioController.PlaySound (PlayerController.instance.GetComponent<AudioSource> (), levelFinishClip);
		}
	}

	void KillAllEnemies(){
		EnemyController[] enemies = FindObjectsOfType<EnemyController> ();
		for (int i = 0; i < enemies.Length; i++) {
			enemies [i].Die ();
		}
	}

	public void LevelFailed(){

		GameState.state = GameState.States.Over;
		PlayerController.instance.playerState = PlayerStates.Die;

		Destroy (HudUI.instance.gameObject);

		isLevelCleared = false;
		// Unlike a completed level, a failed level shows the score UI at once.
		ScoreUI.CreateUI ();

		if (levelFailedClip) {
			AudioController.PlaySound (PlayerController.instance.GetComponent<AudioSource> (), levelFailedClip);
		}
	}

	public void ShowScoreUI(){
		ScoreUI.CreateUI ();
	}

	public void Update () {

		// Nothing is counted while the game is paused or over, so the timer stops during death and
		// revival. Completing or failing the level sets the state to Over, so that outcome is
		// handled once.
		if (GameState.state != GameState.States.Play) {
			return;
		}

		timer += Time.deltaTime;

		bool goalReached = false;
		switch(type){
		case LevelData.LevelType.KillEnemy:
			labels[0].text = enemyKilled+"/"+typeTarget;
			if(enemyKilled>=typeTarget){
				goalReached = true;
			}
			break;
		case LevelData.LevelType.AvoidEnemy:
			labels[0].text = enemyAvoided+"/"+typeTarget;
			if(enemyAvoided>=typeTarget){
				goalReached = true;
			}
			break;
		case LevelData.LevelType.CollectLights:
			labels[0].text = lightsCollected+"/"+typeTarget;
			if(lightsCollected>=typeTarget){
				goalReached = true;
			}
			break;
		case LevelData.LevelType.Survive:
			// Shows the whole seconds left, truncated. For example, typeTarget 60 with timer 12.7
			// shows 47.
			labels[0].text = ""+(int)(typeTarget-timer);
			if(timer>=typeTarget){
				goalReached = true;
			}
			break;
		case LevelData.LevelType.MakeScore:
			labels[0].text = ""+score;
			if(score>=typeTarget){
				goalReached = true;
			}
			break;
		}

		bool withins = false;
		switch(within){
		case LevelData.Withins.None:
			withins = true;
			break;
		case LevelData.Withins.TimeLimit:
			// With withinTarget 90 and timer 30.4 the label shows 59, and withins turns false once
			// timer reaches 90.
			labels[1].text = ""+(int)(withinTarget-timer);
			if(timer<withinTarget){
				withins = true;
			}
			break;
		}

		bool withouts = true;
		switch(without){
		case LevelData.Withouts.None:
			break;
		case LevelData.Withouts.KillEnemy:
			if(enemyKilled>0){
				withouts = false;
			}
			break;
		case LevelData.Withouts.AvoidEnemy:
			if(enemyAvoided>0){
				withouts = false;
			}
			break;
		case LevelData.Withouts.CollectLights:
			if(lightsCollected>0){
				withouts = false;
			}
			break;
		}

		// A forbidden action restarts all counters and the timer instead of failing the level. The
		// level completes only when the goal is reached inside the time limit, and it fails only
		// when that limit has run out.
		if (!withouts) {
			ResetValues ();
		} else {
			if (goalReached && withins) {
				LevelCompleted ();
			} else if (!withins) {
				LevelFailed ();
			}
		}
	}

	/// <summary>
	/// Writes the fields directly and skips the properties, so no score is added.
	/// </summary>
	public void ResetValues(){
		enemyKilled = 0;
		enemyAvoided = 0;
		lightsCollected = 0;
		timer = 0f;
		score = 0;
	}

	/// <summary>
	/// Parses the Files/Levels text resource as a JSON level list through LevelData. It must run
	/// before any LevelController starts.
	/// </summary>
	public static void LoadLevels(){
		TextAsset text = Resources.Load ("Files/Levels", typeof(TextAsset)) as TextAsset;
		levels = LevelData.JsonToArrayList (text.text);
	}

	public static int MaxLevels{
		get{ return levels.Count;}
	}

	public static string LevelMessage(int level){
		return levels [level].info.message;
	}

	public static int LevelReward(int level){
		return levels [level].info.reward;
	}

	public void SetLevel(){

		// Only values above MaxLevels are clamped, so currentLevel must be at least 1.
		if (currentLevel > MaxLevels) {
			currentLevel = MaxLevels;
		}

		LevelData level = levels [currentLevel - 1];
		type = level.value.levelType;
		without = level.value.without;
		within = level.value.within;
		typeTarget = level.value.levelTypeTarget;
		withinTarget = level.value.withinTarget;

		// Panel order matches labels: index 0 is the goal, and index 1 is the time limit when the
		// level has one, which is the only case where Update touches labels[1].
		List<string> panels = new List<string> (0);

		switch(type){
		case LevelData.LevelType.KillEnemy:
			panels.Add ("Enemy Killed");
			break;
		case LevelData.LevelType.AvoidEnemy:
			panels.Add ("Enemy Avoided");
			break;
		case LevelData.LevelType.CollectLights:
			panels.Add ("Lights Collected");
			break;
		case LevelData.LevelType.Survive:
			panels.Add ("Time Left");
			break;
		case LevelData.LevelType.MakeScore:
			panels.Add ("Score");
			break;
		}
		switch(within){
		case LevelData.Withins.None:
			break;
		case LevelData.Withins.TimeLimit:
			panels.Add ("Time Left");
			break;
		}

		HudUI.CreateUI().CreatePanels (panels.ToArray ());
		HudUI.instance.ShowMessage ("Level " + currentLevel + "\n" + level.info.message);

		labels = new UILabel[panels.Count];
		for (int i = 0; i < labels.Length; i++) {
			labels [i] = HudUI.instance.panels [i];
		}
	}

	public void SetDifficulty(){
		// Levels 1 and 2 have no flying enemy, and level 1 has no running enemy either.
		if (currentLevel < 3) {
			flyingEnemy.SetActive (false);
		}
		if (currentLevel < 2) {
			runnableEnemy.SetActive (false);
		}
	}
}
