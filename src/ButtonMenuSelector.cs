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
		// precheck is true only when the last loaded scene is neither a menu nor a post-level
		// scene.
		bool precheck = (!MasterFlow.sceneMenuMasterList.Values.Contains(MasterFlow.lastLoadedScene))
			&& (!MasterFlow.scenePostLevelMasterList.Values.Contains(MasterFlow.lastLoadedScene));
		if (exit)
		{
			MasterFlow.LoadScene(MasterFlow.lastLoadedScene, precheck, MasterFlow.SceneTransition.Black);
		}
		else
		{
			// Uses Black for menu 0 or when leaving from a menu scene, and Circle otherwise.
			MasterFlow.LoadScene(
                toMenu,
                (int)toMenu == 0 || MasterFlow.sceneMenuMasterList.Values.Contains(SceneManager.GetActiveScene().buildIndex) ? MasterFlow.SceneTransition.Black : MasterFlow.SceneTransition.Circle);
        }
    }
}
