/*
 * Public handlers that either load the scene named Menu or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScreenLogic : MonoBehaviour
{
    public void RestartGame()
    {
        SceneManager.LoadScene("Menu");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
