/*
 * Contract for a single clip: a play coroutine, a stop call and a playing flag.
 */
using System.Collections;
using UnityEngine;

public abstract class DAnimation : MonoBehaviour 
{
	public abstract IEnumerator play();
	public abstract void stop();
	public abstract bool isPlaying { get; }
}
