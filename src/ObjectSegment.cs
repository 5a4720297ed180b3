/*
 * Holds the endpoint and trigger markers ObjectMaker reads from each segment.
 */
using UnityEngine;

public class ObjectSegment : MonoBehaviour {

	public Transform endpoint;
	public Transform trigger;
}
