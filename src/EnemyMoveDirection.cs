/*
 * The way an enemy walks: EnemyController moves Left toward -x and Right toward +x.
 */
using UnityEngine;

public enum EnemyMoveDirection {
	Left,
	Right
}
