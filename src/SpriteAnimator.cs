/*
 * Plays a clip by stepping a MeshRenderer material's main texture through the sprites array over
 * time, once or looping.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SpriteAnimator : DAnimation 
{
	public Texture[] sprites;
	public float speed;
	public MeshRenderer renderer;
	public bool loop;
	bool _isPlaying;
	int currentFrame;
	int runCount;

	#region implemented abstract members of DAnimation
	public override IEnumerator play ()
	{
		if(renderer == null)
		{
			_isPlaying = false;
			yield break;
		}
		Material material = renderer.material;

		//runCount excludes previous animation
		runCount++;
		// Each play call takes a new run number; an older coroutine sees runCount change and
		// exits, so only the latest call drives the material.
		int _runIndex = runCount;

		if(sprites != null && sprites.Length > 0)
		{
			_isPlaying = true;

			float _startTime = Time.time;
			int prevFrame = -1;
			// speed is the seconds for one pass through all sprites, floored at 0.01 so the
			// division below stays finite.
			if(speed < 0.01f)
				speed = 0.01f;
			while(_isPlaying && _runIndex == runCount)
			{
				// E.g. 10 sprites, speed 0.5, 0.26 s elapsed: 0.26 * 10 / 0.5 = 5.2, so frame 5.
				currentFrame = (int)((Time.time - _startTime)*sprites.Length/speed);
				if(currentFrame != prevFrame)
				{
					if(currentFrame >= sprites.Length)
					{
						if(loop)
						{
							// Restarts the timer at this frame, so the next cycle counts from
							// zero.
							_startTime = Time.time;
							currentFrame = currentFrame % sprites.Length;
						}
						else
						{
							_isPlaying = false;
							currentFrame = sprites.Length -1; //last frame
						}
					}

					material.mainTexture = sprites[currentFrame];
					prevFrame = currentFrame;
				}
				yield return 0;
			}
		}
		yield return 0;
	}
	public override void stop()
	{
		_isPlaying = false;
		currentFrame = 0;
	}
	public override bool isPlaying {
		get {
			return _isPlaying;
		}
	}
	#endregion
}
