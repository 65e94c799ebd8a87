/*
 * While the animator is in "dogJump", lifts the dog 0.05 per frame until its local y passes 0.6
 * and clears the jump flag. In any other state it sinks by 0.05 per frame until y is no longer
 * above 0.1.
 */
using UnityEngine;

public class Dog : MonoBehaviour {

	public Animator anim;
	public AnimatorStateInfo currentState;
	
	public SpriteRenderer mySprite;
	
	public bool goUp;
	
	void Start()
	{
		anim = transform.GetComponent<Animator>();
	}

	
	void Update ()
	{
		currentState = anim.GetCurrentAnimatorStateInfo(0);
		
		if(currentState.IsName("dogJump"))
		{
			if(transform.localPosition.y < 0.6f)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 0.05f, transform.localPosition.z);
			}
			
			anim.SetBool("jump",false);
			
			
		}
		else
		{
			if(transform.localPosition.y > 0.1f)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y - 0.05f, transform.localPosition.z);
			}
		}
	}
}
