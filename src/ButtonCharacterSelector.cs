/*
 * On click, passes this button's id to MasterFlow.SelectCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCharacterSelector : MonoBehaviour
{
	public string id;
	public PrefabManifest characterManifest;
    public Text titleText;

	public void OnClick()
	{
		MasterFlow.SelectCharacter(id);
	}
}
