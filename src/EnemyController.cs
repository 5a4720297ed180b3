using UnityEngine;

/// <summary>
/// An enemy walking in its direction: it attacks once when the player comes near in front of it,
/// counts as avoided once the player has passed it alive, and dies once.
/// </summary>
public class EnemyController : MonoBehaviour {

	public float speed;
	public float attackDistance;
	public DAttackable attack;
	public DAnimator anim;

	private EnemyMoveDirection direction = EnemyMoveDirection.Left;
	private bool attacked = false;
	private bool avoided = false;
	private bool isDead = false;

	/// <summary>
	/// Sent by EnemySpawner as a message right after the enemy is made.
	/// </summary>
	public void SetDirection(EnemyMoveDirection dir){
		direction = dir;
	}

	void Update () {
		if (isDead || GameState.state != GameState.States.Play) {
			return;
		}

		float dir = (direction == EnemyMoveDirection.Left) ? -1f : 1f;
		transform.position += Vector3.right * (dir * speed * Time.deltaTime);

		PlayerController player = PlayerController.instance;
		if (player == null) {
			return;
		}

		// How far the player is in front of the enemy, along its walking direction.
		float ahead = (player.transform.position.x - transform.position.x) * dir;
		if (!attacked && attack != null && ahead >= 0 && ahead <= attackDistance) {
			attacked = true;
			attack.attack ();
		}

		// The player runs toward +x, so it has passed once it is to the right of the enemy.
		if (!avoided && player.transform.position.x > transform.position.x && player.playerState != PlayerStates.Die) {
			avoided = true;
			if (LevelController.instance != null) {
				LevelController.instance.EnemyAvoided++;
			}
		}
	}

	public void Die(){
		if (isDead) {
			return;
		}
		isDead = true;

		Collider2D hit = GetComponent<Collider2D> ();
		if (hit != null) {
			hit.enabled = false;
		}

		if (anim != null) {
			anim.die ();
		}

		Destroy (gameObject, 0.5f);
	}
}
