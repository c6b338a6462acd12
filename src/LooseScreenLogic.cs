/*
 * Button handlers that load the Menu scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LooseScreenLogic : MonoBehaviour
{
    public void RestartGame(){
        SceneManager.LoadScene("Menu");
    }

    public void ExitGame(){
        Application.Quit();
    }
}
