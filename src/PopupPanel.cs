using UnityEngine;

/// <summary>
/// Holds references to the popup's labels, button groups and cross; the popup has no behaviour of
/// its own.
/// </summary>
public class PopupPanel : MonoBehaviour {

	public UILabel popupLabel;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel okLabel;
	public GameObject yesNoObject;
	public GameObject onlyBuyObject;
	public GameObject okObject;
	public GameObject popupCross;
	public UISprite noButton;

	public string myType;
	

	// Use this for initialization
	void Start () {

	

	}
	
	// Update is called once per frame
	void Update () {

	}
}
