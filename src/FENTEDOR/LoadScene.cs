using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENTEDOR {
	//This class is for changing scenes
	//the level is simply an index, so make sure that you put your scenes in the correct order in the build settings
	//it combines everything into a single class
	//-1 is quit
	public class LoadScene : MonoBehaviour {
		public static LoadScene s;

		void Awake () {
			s = this;
		}

		public void loadSceneName (string sceneName) {
			SceneManager.LoadScene(sceneName);
		}

		public void loadNextScene (float delay) {
			Invoke("doLoadNextScene", delay);
		}

		public void loadPreviousScene (float delay) {
			Invoke("doLoadPreviousScene", delay);
		}

		public void loadScene (int num) {
			// Other values go straight to SceneManager; next or previous beyond the build list
			// fails there.
			if (num == -1) {
				print("QUIT");
				Application.Quit();
			} else {
				SceneManager.LoadScene(num);
			}
		}

		void doLoadNextScene () {
			loadScene(SceneManager.GetActiveScene().buildIndex + 1);
		}

		void doLoadPreviousScene () {
			loadScene(SceneManager.GetActiveScene().buildIndex - 1);
		}
	}
}
