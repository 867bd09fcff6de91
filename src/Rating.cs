/*
 * Shows the rating panel on the second and fourth launch unless the "rated" flag is already set,
 * and provides button handlers that open store and web links. Both Rate and CloseDialog set the
 * persistent "rated" flag, so either one ends the prompts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rating : MonoBehaviour
{
    void Start()
    {
        int launch;
        int rated;
        // Defaults to 1 here but to 0 in Init, so a missing key counts as the first launch and the
        // panel stays hidden.
        launch = PlayerPrefs.HasKey("launches") ? PlayerPrefs.GetInt("launches") : 1;
        rated = PlayerPrefs.HasKey("rated") ? PlayerPrefs.GetInt("rated") : 0;
        Debug.Log("launches: " + launch.ToString());
        if (launch == 2 || launch == 4)
        {
            if (rated == 0)
            {
                FindObjectOfType<ManageUI>().SetPanel("pnl_rate");
            }
        }
    }

    void Update()
    {

    }

    public void CloseDialog()
    {
        FindObjectOfType<ManageUI>().SetPanel("pnl_running");
        PlayerPrefs.SetInt("rated", 1);
        PlayerPrefs.Save();
    }

    public void GoURL(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowDialog()
    {
        FindObjectOfType<ManageUI>().SetPanel("pnl_rate");
    }

    public void Rate()
    {
        // The market: scheme opens this app's store page, found by its package identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefs.SetInt("rated", 1);
        PlayerPrefs.Save();
    }

    public void PrivacyPolicyLink()
    {
        Application.OpenURL("http://gamestudio.example/privacy_policy");
    }

    public void MoreGamesLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
}
