using UnityEngine;

/// <summary>
/// One character of the shop, as CharacterPanel reads it.
/// </summary>
[System.Serializable]
public class CharacterInformation {

	public string charName;
	public string charSubtitle;
	public int charPrice;
	public string animatorName;// path of the runner's animator under Resources
	public RuntimeAnimatorController charAnimator;// preview in the character panel
	public Color charBgColor, materialCol, uiColor, labelColor, highScoreBgColor, scoreBgColor, wallGemColor;
	public Texture2D materialTex, floorTex;
}
