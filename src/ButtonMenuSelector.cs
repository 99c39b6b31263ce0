using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonMenuSelector : MonoBehaviour
{
	public MasterFlow.MenuScene toMenu;
	public bool exit;

	public void ToMenu()
	{
		// The last loaded scene counts as a level when it is neither a menu nor a post-level scene.
		bool lastSceneIsLevel = (!MasterFlow.sceneMenuMasterList.Values.Contains(MasterFlow.lastLoadedScene))
			&& (!MasterFlow.scenePostLevelMasterList.Values.Contains(MasterFlow.lastLoadedScene));
		if (exit)
		{
			MasterFlow.LoadScene(MasterFlow.lastLoadedScene, lastSceneIsLevel, MasterFlow.SceneTransition.Black);
		}
		else
		{
			// Uses Black for the store or when leaving from a menu scene, and Circle otherwise.
			MasterFlow.LoadScene(
                toMenu,
                toMenu == MasterFlow.MenuScene.Store || MasterFlow.sceneMenuMasterList.Values.Contains(SceneManager.GetActiveScene().buildIndex) ? MasterFlow.SceneTransition.Black : MasterFlow.SceneTransition.Circle);
        }
    }
}
