using UnityEngine;

public class RotateLoader : MonoBehaviour {

	/// <summary>
	/// True while any loader is enabled. The purchase and restore buttons do nothing while it is
	/// set.
	/// </summary>
	public static bool loading;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns 150 degrees per second whatever the frame rate, about 2.5 degrees per frame at 60
		// fps.
		transform.localEulerAngles=
			new Vector3(0f,0f,
		            transform.localEulerAngles.z+Time.deltaTime*150f
		            );
	}

	void OnEnable (){

		loading=true;
	}

	void OnDisable (){
		loading=false;
	}
}
