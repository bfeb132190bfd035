/*
 * Keeps one persistent instance across scene loads and loads scenes by name, resetting the time
 * scale first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public static SceneChanger instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        // Duplicates made by later scenes remove themselves.
        Destroy(gameObject);
    }

    public void LoadScene(string sceneName)
    {
        //Game over and pause leave the game stopped
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneName);
    }
}
