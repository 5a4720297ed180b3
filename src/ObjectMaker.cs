/*
 * Builds an endless chain of segments: each is placed a random distance past the previous
 * endpoint, and the next is made once the player's x comes within 5 units of the latest trigger.
 */
using UnityEngine;

public class ObjectMaker : MonoBehaviour {

	public Transform relativeTransform; //usually player
	public GameObject[] objects;
	private GameObject lastObject;
	public float minSeperation;
	public float maxSeperation;

	private Transform trigger;
	private Transform endpoint;

	public bool clampHeight;
	public float minHeight;
	public float maxHeight;

	private int[] randIndex;

	// Use this for initialization
	void Start () {
		endpoint = transform;
		randIndex = new int[objects.Length];
		for (int i = 0; i < randIndex.Length; i++) {
			randIndex[i] = i;
		}
		MakeNewObject ();
	}
	
	// Update is called once per frame
	void Update () {
		if (trigger == null) {
			if (endpoint == null) {
				endpoint = transform;
			}
			MakeNewObject ();
		}
		if (Mathf.Abs (trigger.position.x - relativeTransform.position.x) < 5) {
			MakeNewObject ();
		}
	}

	void MakeNewObject()
	{
		lastObject =  Instantiate (
			GetObjectToInstantiate(), 
			endpoint.position+endpoint.right*Random.Range(minSeperation,maxSeperation), 
			endpoint.rotation
			) as GameObject;
		lastObject.SetActive (true);
		trigger = lastObject.GetComponent<ObjectSegment> ().trigger;
		endpoint = lastObject.GetComponent<ObjectSegment> ().endpoint;
		// Moving the maker to the endpoint gives Update a fallback start if the endpoint is later
		// destroyed.
		transform.position = endpoint.position;
	}

	GameObject GetObjectToInstantiate()
	{
		if (clampHeight) {
			//randomize the array
			randomizeIndexArray();
			//try, find out
			for(int i=0;i<randIndex.Length;i++)
			{
				// A candidate fits when the current endpoint height plus its own endpoint offset
				// lies strictly between minHeight and maxHeight; if none fits, the first object is
				// used.
				float hVal = endpoint.position.y+objects[randIndex[i]].GetComponent<ObjectSegment>().endpoint.localPosition.y;
				if(hVal<maxHeight && hVal>minHeight)
				{
					return objects[randIndex[i]];
				}
			}
			//failed
			return objects[0];
		} else {
			return objects [Random.Range (0, objects.Length)];
		}
	}
	void randomizeIndexArray()
	{
		// Swaps only the first half of the entries with random slots; with 4 objects, indices 0
		// and 1 are swapped.
		for(int i=0;i<randIndex.Length/2;i++)
		{
			int nextVal = randIndex[i];
			int rand = Random.Range(0,randIndex.Length);
			randIndex[i] = randIndex[rand];
			randIndex[rand] = nextVal;
		}
	}
}
