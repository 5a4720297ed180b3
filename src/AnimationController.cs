/*
 * Switches a character among five assignable DAnimation clips: only the current clip's GameObject
 * stays active, and its play coroutine runs on this component; callers use the DAnimator verbs and
 * poll isPlaying.
 */
using UnityEngine;

public class AnimationController: DAnimator 
{
	public DAnimation runAnim;
	public DAnimation dieAnim;
	public DAnimation jumpAnim;
	public DAnimation attackAnim;
	public DAnimation idleAnim;

	DAnimation currentAnim;

	void Awake()
	{
		// Only records the run clip as current; nothing plays until a verb is called.
		currentAnim = runAnim;
	}

	void ChangeAnim(DAnimation anim)
	{
		// A null target still stops the current clip but leaves it active and current, so
		// isPlaying then reports false.
		if(currentAnim)
			currentAnim.stop ();

		if(anim != null)
		{
			if(currentAnim)
				currentAnim.gameObject.SetActive (false);

			anim.gameObject.SetActive (true);
			StartCoroutine (anim.play ());
			currentAnim = anim;
		}
	}

	#region implemented abstract members of DAnimator

	public override void run ()
	{
		ChangeAnim (runAnim);
	}

	public override void jump ()
	{
		ChangeAnim (jumpAnim);
	}

	public override void attack ()
	{
		ChangeAnim (attackAnim);
	}

	public override void die ()
	{
		ChangeAnim (dieAnim);
	}

	public override void idle ()
	{
		ChangeAnim (idleAnim);
	}

	public override bool isPlaying {
		get {
			if(currentAnim)
				return currentAnim.isPlaying;
			return false;
		}
	}

	#endregion
}
