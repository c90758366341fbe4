using UnityEngine;
using UnityEngine.SceneManagement;

public class TutInit : MonoBehaviour
{
  public GameObject tutorialLeftHanded;
  public GameObject tutorialRightHanded;


  void Start ()
  {
		// A tutorial shows only when enabled. Any hand mode but LEFT_HANDED gets the right-handed
		// one.
		if (Main.self.settings.tutorial)
		{
		  if(Main.self.settings.handMode == THandMode.LEFT_HANDED)
		  {
		    tutorialLeftHanded.SetActive(true);
		  }
		  else
		  {
		    tutorialRightHanded.SetActive(true);
		  }
		}
	}	// Start //

  /// <summary>
  /// Hides both variants, whichever was shown.
  /// </summary>
  public void TutorialOff()
  {
    tutorialLeftHanded.SetActive(false);
    tutorialRightHanded.SetActive(false);
  }

}	// TutInit //
