using UnityEngine;

public class SortingAll : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Renderer[] allRenderer=GetComponentsInChildren<Renderer>();

		foreach (Renderer _t in allRenderer) {
			_t.sortingOrder=10;
		}
	}
	

}
