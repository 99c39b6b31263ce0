/*
 * Reloads the current level with a circle transition unless currentLevel is negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBackToLevel : MonoBehaviour
{
	public void OnClick()
	{
		if (MasterFlow.currentLevel >= 0)
		{
			MasterFlow.LoadLevel(MasterFlow.currentLevel, MasterFlow.SceneTransition.Circle);
		}
	}
}
