/*
 * Drives the character's Animator from taps and runs the tutorial prompts. Each frame, Update
 * reads the animator state; while WallScript reports a live game, it starts punches on new touches
 * and clears each trigger bool once its state is reached. Tutorial steps freeze Time.timeScale
 * near a wall until a tap, and frame-counting coroutines time the prompt changes. It shares static
 * flags with WallScript and exposes itself through _instance, which is set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StickMan : MonoBehaviour {

	public Animator anim;
	public AnimatorStateInfo currentState;
	public GameObject newWall;
	public List<WallScript> brokenWalls=new List<WallScript>();

	public AudioClip hit;
	public AudioClip yeah;
	public AudioClip footsteps;


	public SpriteRenderer mySpriteRenderer;
	public AudioSource mySource1;
	public AudioSource mySource2;

	public GameObject myNextWall;
	public WallScript wallHitDuringTut;
	public TextMesh tutMesh;
	public TextMesh tutMeshTap;
	public bool notHitYet;
	public int punchCount;
	public int wallPunchCount;
	public bool canPunchTut;
	public Dog myDog;

	public static StickMan _instance;

	public static bool playCelebrate;
	public static bool doNotShowTut;
	public static bool pauseGame;

	void Awake(){
		_instance=this;
		anim=transform.GetComponent<Animator>();


	}

	// Use this for initialization
	void Start () {

		mySource2.Play();
	
	}


	/// <summary>
	/// Chains combos. A tap during Punch queues bigPunch, and a tap during bigPunch queues hit.
	/// From any other state, Random.Range(0,2) returns 0 or 1 because its upper bound is exclusive,
	/// so hit and bigPunch are equally likely.
	/// </summary>
	void SetPunch(){

		var punchRand=Random.Range(0,2);

		if(currentState.IsName("Punch") || currentState.IsName("bigPunch")){
			if(currentState.IsName("Punch")){
				anim.SetBool("bigPunch",true);
			}
			else if(currentState.IsName("bigPunch")){
				anim.SetBool("hit",true);
			}
		}
		else if(punchRand==0){
		
			anim.SetBool("hit",true);
		}
		else{
		
			anim.SetBool("bigPunch",true);
		}

	
	}

	public IEnumerator RemoveTutMesh(){
		
		// Adds 0.02 per frame instead of Time.deltaTime, so about 75 frames pass whatever
		// Time.timeScale is. The same scheme gives about 100 frames in PunchReOn and 50 in
		// LetsBreakWalls.
		var timerCoroutine=0f;
		
		while(timerCoroutine<1.5f){
			
			timerCoroutine+=0.02f;
			yield return 0;
			
		}

		tutMesh.gameObject.SetActive(false);

	}

	IEnumerator PunchReOn(){

		var timerCoroutine=0f;

		while(timerCoroutine<2f){

			timerCoroutine+=0.02f;
			yield return 0;

		}

		InitializeTutMeshTap("Tap again to punch.");
		
	}

	public void InitializeTutMeshTap(string meshText){

		tutMeshTap.gameObject.SetActive(true);
		tutMeshTap.text=meshText;
		tutMeshTap.GetComponent<TweenScale>().ResetToBeginning();
		tutMeshTap.GetComponent<TweenScale>().Play();
		canPunchTut=true;

	}

	public void InitializeTutMesh(string meshText){

		// Stopped and started by string name, so a new prompt cancels a pending hide left by the
		// earlier one.
		StopCoroutine("RemoveTutMesh");

		tutMesh.gameObject.SetActive(true);
		tutMesh.text=meshText;

		// Break, ready and Oops messages sit centered and higher with no tween; other prompts sit
		// to the left and pop in. Any message without Punch hides itself via RemoveTutMesh.
		if(!meshText.Contains("Break") && !meshText.Contains("ready") && !meshText.Contains("Oops")){
			tutMesh.transform.position=new Vector3(-4.3f,4f,0f);
			tutMesh.GetComponent<TweenScale>().ResetToBeginning();
			tutMesh.GetComponent<TweenScale>().Play();
		}
		else{
			tutMesh.transform.position=new Vector3(0,5.5f,0);

		}

		if(!meshText.Contains("Punch")){
			StartCoroutine("RemoveTutMesh");

		}
	}

	IEnumerator WaitForPunch(){
		
		// Frame yields still run at timeScale 0, so the first press can restore normal speed.
		while(!Input.GetMouseButtonDown(0)){
			yield return 0;
			
		}
		
		Time.timeScale=1;
	}

	IEnumerator LetsBreakWalls(){

		var timerCoroutine=0f;
		
		while(timerCoroutine<1f){
			
			timerCoroutine+=0.02f;
			yield return 0;
			
		}

		InitializeTutMesh("Great! \nLets Break Some Walls!");
		
	}


	// Update is called once per frame
	void Update () {

		currentState=anim.GetCurrentAnimatorStateInfo(0);
		if(!WallScript.death && WallScript.playGame){

			if (WallScript.tutOn && !WallScript.punchOn) {
				var distance=Mathf.Abs(transform.position.x-myNextWall.transform.position.x);
				
				// notHitYet lets this fire once per approach. For example, with wallPunchCount 1
				// the prompt is Punch! and the game freezes until a tap; from the third wall on,
				// no new prompt is set.
				if(distance<7.5f && !notHitYet){
					notHitYet=true;

					if(wallPunchCount==0){
						InitializeTutMesh("Punch Now!");
					}
					else if(wallPunchCount>0 && wallPunchCount<3){
						InitializeTutMesh("Punch!");
						
					}

					// Reads the current text, which may be left over from an earlier prompt when
					// none was set above.
					if(!tutMesh.text.Contains("ready")){
						Time.timeScale=0f;
						StartCoroutine(WaitForPunch());
					}
				}
			}


			bool touched=false;
			
			for(int i=0;i<Input.touchCount;i++){
				// Only touches in the Began phase count, so a held finger does not repeat punches.
				if(Input.GetTouch(i).phase==TouchPhase.Began){

					touched=true;
				}
				
			}
			
			
			if(touched && !pauseGame){

				if(!WallScript.punchOn){
					if(WallScript.tutOn && !tutMesh.text.Contains("Break") && !tutMesh.text.Contains("Again")){
						tutMesh.gameObject.SetActive(false);
					}
					SetPunch();
				}
				else{
					SetPunch();

					// Only taps made while the Tap prompt is showing count. The second counted tap
					// ends the punch drill and schedules the wall prompt; the first shows the
					// prompt again after about 100 frames.
					if(canPunchTut){
						tutMeshTap.gameObject.SetActive(false);
						punchCount+=1;
						if(punchCount>1){
							WallScript.punchOn=false;
							StartCoroutine(LetsBreakWalls());
						}
						else{
							StartCoroutine("PunchReOn");
						}

					
					}
					canPunchTut=false;
				}
			
			}

			// Each bool is cleared once its state is reached, so the transition fires only once
			// per set.
			if(currentState.IsName("Punch")){
				
				anim.SetBool("hit",false);

			}

			else if(currentState.IsName("bigPunch")){
				
				anim.SetBool("bigPunch",false);
			}
			else if(currentState.IsName("Death")){


				anim.SetBool("die",false);

				// After a tutorial death, the wall that was hit stops the game, and then the flag
				// and reference are cleared so this runs only once.
				if(WallScript.tutDeath){
					if(wallHitDuringTut!=null){
						wallHitDuringTut.StopGame();
					}
					WallScript.tutDeath=false;
					wallHitDuringTut=null;
				}
			}
			else if(currentState.IsName("celebrate")){
				anim.SetBool("celebrate",false);

			}
			else if(currentState.IsName("Run"))
			{
				anim.SetBool("play",false);
				anim.SetBool("runBack",false);
				// The celebration waits until the character is back in Run, then plays the yeah
				// clip on mySource1.
				if(playCelebrate){
					playCelebrate=false;
					anim.SetBool("celebrate",true);
					mySource1.clip=yeah;
					mySource1.Play();
				}


			}

			else if (currentState.IsName("RunBack")) {
				anim.SetBool("runBack",false);
				anim.SetBool("die",false);
			}
		}

	}
}
