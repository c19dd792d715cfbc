/*
 * Sends a launch with no saved best score and no tutorial flag to the tutorial, otherwise to the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginController : MonoBehaviour {

    private void Start() {
        if(!PlayerPrefs.HasKey("bestScore") && !PlayerPrefs.HasKey("tutor")) {
            SceneManager.LoadScene("TutorialScene");
        } else {
            SceneManager.LoadScene("MenuScene");
        }
    }
}
