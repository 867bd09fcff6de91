/*
 * Increments the persistent launch counter in PlayerPrefs and saves it, copies it into
 * GlobalVars.launches, then loads the "game" scene. The first run stores 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Init : MonoBehaviour
{
    void Start()
    {
        int launch;
        launch = PlayerPrefs.HasKey("launches") ? PlayerPrefs.GetInt("launches") : 0;
        launch++;
        PlayerPrefs.SetInt("launches", launch);
        PlayerPrefs.Save();
        GlobalVars.launches = launch;
        SceneManager.LoadScene("game");
    }
}
