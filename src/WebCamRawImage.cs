/*
 * Shows the device camera feed on a RawImage and keeps it upright. The WebCamTexture is created
 * lazily on the first Update, then paused and resumed with the component's enable state. Each
 * frame also copies the onBGM preference onto the main camera's AudioSource.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WebCamRawImage : MonoBehaviour
{
    public RawImage rawImage;
    WebCamTexture wct;
    [SerializeField]
    GameObject mainCam;

    void Start()
    {
        mainCam = GameObject.Find("Main Camera");
    }

    void OnEnable()
    {
        if (wct != null)
        {
            wct.Play();
        }
    }
    void OnDisable()
    {
        if (wct != null)
        {
            wct.Pause();
        }
    }

    void createWebCamTexture()
    {
        // Returning early keeps a second texture from replacing the running one.
        if (wct != null)
        {
            return;
        }

        wct = new WebCamTexture();

        rawImage.texture = wct;
        rawImage.material.mainTexture = wct;

        wct.Play();
    }

    void Update()
    {
        if (PlayerPrefs.GetString("onBGM") == "on")
        {
            mainCam.GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            mainCam.GetComponent<AudioSource>().enabled = false;
        }
        if (wct == null)
        {
            createWebCamTexture();
        }

        // A width under 100 is treated as a feed that hasn't started yet, so no rotation is taken
        // from it.
        if (wct.width < 100)
        {
            return;
        }

        int angle = wct.videoRotationAngle;
        int minus_angle = -angle;
        // Example: a 90 degree feed that is vertically mirrored gives -90 + 180 = 90 degrees.
        if (wct.videoVerticallyMirrored)
        {
            minus_angle += 180;
        }

        rawImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, minus_angle);
        if (wct.videoVerticallyMirrored)
        {
            // A negative width flips the image horizontally.
            rawImage.uvRect = new Rect(1, 0, -1, 1);
        }
        else
        {
            rawImage.uvRect = new Rect(0, 0, 1, 1);
        }
    }
}
