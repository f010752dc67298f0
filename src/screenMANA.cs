/*
 * Button handlers that reload the active scene, load a scene by build index, quit the application,
 * open an external web page, or fire the "go" trigger on an animator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class screenMANA : MonoBehaviour
{

    public Animator ou;

    public void ResetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }


    public void EndGame()
    {
        Application.Quit();
    }

    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/MimeTra");

    }

    public void SceneLD(int i)
    {
        SceneManager.LoadScene(i);
    }

    public void PLAY()
    {
        ou.SetTrigger("go");
    }
}
