/*
 * Controls the player: a constant run to the right, up to two jumps, attacks handed to an attack
 * handler, death and revival. Input arrives as jumpKey and attackKey flags set by other code.
 * Update reads them through CheckInput and returns to Jumping once the attack ends. FixedUpdate
 * turns the run and any pending jump into a clamped velocity. Collisions land the player, while
 * triggers either kill enemies during an attack or kill the player, and death pauses the game and
 * schedules the revive UI.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public  static PlayerController instance;
	public float speed;
	public float maxSpeed;
	/// <summary>
	/// Multiplies the horizontal velocity. It is 0 while dead, which freezes the run.
	/// </summary>
	private int runInput = 1;
	private Vector3 vec3 = Vector3.zero;
	private Vector2 vec2 = Vector2.zero;
	private Vector2 vel;

	public float jumpForce = 100;
	/// <summary>
	/// Set to 1 by a jump press so that the next FixedUpdate applies jumpForce.
	/// </summary>
	private int jumpInput;
	public PlayerStates playerState = PlayerStates.Jumping;

	public DAnimator anim;
	public DAttackable attackHandler;
	public GameObject revive;
	public bool jumpKey = false;
	private int allowedJumpTaps = 2;
	private int jumpCount = 0;
	private float nextJumpTime = 0.3f;
	private float jumpTimer = 0;

	public bool attackKey = false;
	public bool immortality = false;

	public AudioClip spiritTransformClip;
	public AudioClip deathClip;
	public AudioClip attackClip;

	void Start () {
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	void Update () {

		if (playerState == PlayerStates.Die) {
			return;
		}

		CheckInput ();

		// An attack ends when the handler stops playing, or, with no handler, when the animator
		// stops. With neither, it ends on the next frame.
		if ((playerState == PlayerStates.Attacking) || (playerState == PlayerStates.JumpAndAttack)) {

			if (attackHandler != null) {
				if (!attackHandler.isPlaying) {
					playerState = PlayerStates.Jumping;
					if (anim != null) {
						anim.run ();
					}
				}
			} else if (anim != null) {
				if (!anim.isPlaying) {
					playerState = PlayerStates.Jumping;
					if (anim != null) {
						anim.run ();
					}
				}
			} else {
				playerState = PlayerStates.Jumping;
				if (anim != null) {
					anim.run ();
				}
			}
		}

		// Falling below y = -5 counts as death.
		if (transform.position.y < -5) {
			Die ();
		}
	}
		
	private void CheckInput(){

		// A press jumps from any state other than Jumping or JumpAndAttack. In the air, it jumps
		// again only if fewer than two jumps were made and more than 0.3 seconds have passed since
		// the last one. For example, after a jump at 0 seconds, a press at 0.2 is ignored and a
		// press at 0.4 double jumps.
		if (jumpKey && (((playerState != PlayerStates.Jumping) && (playerState != PlayerStates.JumpAndAttack)) || ((jumpCount < allowedJumpTaps) && (jumpTimer > nextJumpTime)))) {
			++jumpCount;
			jumpTimer = 0;
			jumpInput = 1;
			Jump ();
		}

		if (jumpCount > 0) {
			jumpTimer += Time.deltaTime;
		}

		// An attack starts only from a state that is not already attacking, so holding the key
		// does not restart it.
		if (attackKey && (playerState != PlayerStates.Attacking) && (playerState != PlayerStates.JumpAndAttack)) {
			Attack ();
		}
	}

	/// <summary>
	/// Any contact counts as landing. It resets the jump count and timer and turns Jumping into
	/// Running and JumpAndAttack into Attacking.
	/// </summary>
	void OnCollisionStay2D(Collision2D hit){
		if (playerState == PlayerStates.Jumping) {
			playerState = PlayerStates.Running;
			if (anim != null) {
				anim.run ();
			}
		} else if (playerState == PlayerStates.JumpAndAttack) {
			playerState = PlayerStates.Attacking;
		}

		jumpCount = 0;
		jumpTimer = 0;
	}

	void OnCollisionExit2D(Collision2D hit){
		
	}

	/// <summary>
	/// During an attack, layer 9 triggers are sent Die. Otherwise they kill the player. Only
	/// triggers tagged Enemy count as kills. Layer 12 triggers are sent Collect.
	/// </summary>
	void OnTriggerEnter2D(Collider2D hit){
		if (hit.gameObject.layer == 9) {
			if ((playerState == PlayerStates.Attacking) || (playerState == PlayerStates.JumpAndAttack)) {
				hit.SendMessage ("Die", SendMessageOptions.DontRequireReceiver);
				if (hit.tag.Equals ("Enemy")) {
					GamePlay.instance.KillEffect ();
					LevelController.instance.EnemyKilled++;

					if (attackClip) {
						AudioController.PlaySound (GetComponent<AudioSource> (), attackClip);
					}
				}
			} else {
				Die ();
			}
		} else if (hit.gameObject.layer == 12) {
			hit.SendMessage ("Collect", SendMessageOptions.DontRequireReceiver);
		}
	}
		
	void FixedUpdate () {
		// Adds speed and, on a jump step, jumpForce to the current velocity, each scaled by the
		// fixed time step.
		vec3 = Vector3.right*speed*Time.fixedDeltaTime + Vector3.up*jumpForce*jumpInput*Time.fixedDeltaTime;
		vec2.x = vec3.x;
		vec2.y = vec3.y;
		vel = GetComponent<Rigidbody2D> ().velocity + vec2;
		// Holds x between maxSpeed - 0.3 and maxSpeed, then sets it to zero while runInput is 0.
		// For example, maxSpeed 6 keeps x between 5.7 and 6.
		vel.x = Mathf.Clamp (vel.x, maxSpeed-0.3f, maxSpeed) * runInput;
		// y normally stays between -5 and 4. On a jump step the lower bound rises to 4, so the
		// jump sets y to exactly 4. While dead, the upper bound is 0.
		vel.y = Mathf.Clamp (vel.y, -5+(9*jumpInput), (4*((playerState == PlayerStates.Die)?0:1)));
		GetComponent<Rigidbody2D> ().velocity = vel;
		// The jump is spent here, so Updates before this step cannot drop it.
		jumpInput = 0;
	}

	private void Jump(){

		if ((playerState == PlayerStates.Attacking) || (playerState == PlayerStates.JumpAndAttack)) {
			playerState = PlayerStates.JumpAndAttack;
		} else {
			playerState = PlayerStates.Jumping;
			if (anim != null) {
				anim.jump ();
			}
		}
	}

	private void Die(){
		// While immortal this returns at once, so neither enemies nor the fall check can kill the
		// player.
		if (playerState == PlayerStates.Die || immortality) {
			return;
		}
		runInput = 0;
		jumpInput = 0;
		playerState = PlayerStates.Die;

		if (anim != null) {
			anim.die ();
		}

		DestroyHud ();

		jumpKey = attackKey = false;

		// Pause stops LevelController's checks. ShowReviveUI runs after 1 second unless the level
		// has ended by then.
		GameState.state = GameState.States.Pause;

		Invoke ("ShowReviveUI", 1f);

		if (deathClip) {
			AudioController.PlaySound (GetComponent<AudioSource> (), deathClip);
		}
	}

	private void DestroyHud(){
		HudUI.instance.ButtonVisibility (false);
	}

	private void ShowReviveUI(){
		if (GameState.state != GameState.States.Over) {
			ReviveUI.CreateUI ();
		}
	}

	private void Attack(){
		playerState = PlayerStates.Attacking;
		if (anim != null) {
			anim.attack ();
		}
		if(attackHandler != null){
			attackHandler.attack ();
		}

		if (spiritTransformClip) {
			AudioController.PlaySound (GetComponent<AudioSource> (), spiritTransformClip);
		}
	}

	/// <summary>
	/// Called by name through SendMessage from the Revive effect. It restores running and the HUD
	/// buttons.
	/// </summary>
	private void Revive(){
		runInput = 1;
		playerState = PlayerStates.Jumping;
		if (anim != null) {
			anim.jump ();
		}

		HudUI.instance.ButtonVisibility (true);
	}

	/// <summary>
	/// Spawns a copy of the revive effect, which later moves the player and sends Revive.
	/// </summary>
	void Reset(){
		GameObject clone = Instantiate (revive) as GameObject;
		clone.SetActive (true);
	}
}
