/*
 * Loads scenes by name from UI calls and, when skipScene is set, switches to build index 1 after
 * seven seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes : MonoBehaviour
{
    public bool skipScene;

    void ChangeScene()
    {
        SceneManager.LoadScene(1);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (skipScene)
        {
            Invoke("ChangeScene", 7f);
        }
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
