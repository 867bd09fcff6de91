/*
 * Captures screenshots in the editor only. O saves a file named from the product name, screen size
 * and a running counter. P hides the UI canvas and saves one "feature" image without the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Screenshots : MonoBehaviour
{
    int scr_i = 0;
    public GameObject canvas_obj;

    void Start()
    {

    }

    void Update()
    {
		if(Application.isEditor){
			if (Input.GetKeyDown(KeyCode.O))
			{
				StartCoroutine(CaptureScreen());
			}

			if (Input.GetKeyDown(KeyCode.P))
			{
				canvas_obj.SetActive(false);
				StartCoroutine(CaptureScreenFeature());
			}
		}
        
    }

    IEnumerator CaptureScreen()
    {
        // Waiting for the end of the frame lets rendering finish before the capture.
        yield return new WaitForEndOfFrame();
        string str = Application.productName;
        string scr_size = Screen.width.ToString() + "x" + Screen.height.ToString();
        str += "_";
        str += scr_size;
        str += "_";
        // The counter starts at 0 every session, so files from an earlier run at the same screen
        // size are overwritten.
        str += scr_i.ToString();
        str += "_";
        str += ".png";

        Application.CaptureScreenshot(str);
        Debug.Log("screen saved: " + str);
        scr_i++;
    }

    IEnumerator CaptureScreenFeature()
    {
        yield return new WaitForEndOfFrame();
        string str = Application.productName;
        str += "_";
        // The name is fixed, so each press of P replaces the previous feature image.
        str += "feature";
        str += ".png";

        Application.CaptureScreenshot(str);
        Debug.Log("screen saved: " + str);
        // The capture is queued, so the UI comes back only after the next frame's end.
        yield return new WaitForEndOfFrame();
        canvas_obj.SetActive(true);
    }
}
