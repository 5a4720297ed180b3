/*
 * The player's current action; EnemyController counts no enemy as avoided while the player is in
 * Die.
 */
using UnityEngine;

public enum PlayerStates {
	Running,
	Jumping,
	Attacking,
	JumpAndAttack,
	Die
}
