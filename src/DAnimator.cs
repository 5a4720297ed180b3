/*
 * Contract for a character animator: five action verbs plus whether the current action is still
 * playing.
 */
using UnityEngine;

public abstract class DAnimator : MonoBehaviour 
{
	public abstract void run();
	public abstract void jump();
	public abstract void attack();
	public abstract void die();
	public abstract void idle();
	public abstract bool isPlaying { get; }
}
