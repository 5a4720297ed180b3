/*
 * Contract for an object that can attack and exposes an isPlaying flag.
 */
using UnityEngine;

public abstract class DAttackable : MonoBehaviour 
{
	public abstract void attack();
	public abstract bool isPlaying{get;}
}
