using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartGame()
    {
        // The scene must be in the build settings under exactly this name.
        SceneManager.LoadScene("MainScene");
    }

    public void Exit()
    {
        // This has no effect in the editor.
        Application.Quit();
    }
}
