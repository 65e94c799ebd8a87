/*
 * Sets every Renderer on this object and its children to sorting order 10.
 */
using UnityEngine;

public class SortingAll : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Renderer[] allRenderer=GetComponentsInChildren<Renderer>();

		foreach (Renderer childRenderer in allRenderer) {
			childRenderer.sortingOrder=10;
		}
	}
	

}
