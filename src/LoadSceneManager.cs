using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour
{
    /// <summary>
    /// Results, force close and a jammed board all leave timeScale at 0, so it is set back first.
    /// </summary>
    public void LoadMapScene(string sceneName)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneName);
    }
}
