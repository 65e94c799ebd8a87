/*
 * Shares the full wall list and the idle, reusable walls through a static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallPool : MonoBehaviour {

	public List<GameObject> AllWalls;
	public List<GameObject> wallsInPool = new List<GameObject> ();
	public static WallPool _instance;
	public static int lastBreakingWallShown = 0;
	void Awake () {
		_instance = this;
	}

}
