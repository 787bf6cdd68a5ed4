/*
 * Binds a toggle to the onBGM preference in reverse: a checked toggle means sound off. Awake loads
 * the state, and Update writes it back every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class soundBtn : MonoBehaviour
{
    void Awake()
    {
        // Example: a stored "on" leaves the toggle unchecked.
        if(PlayerPrefs.GetString("onBGM") == "on")
        {
            GetComponent<Toggle>().isOn = false;
        }
        else
        {
            GetComponent<Toggle>().isOn = true;
        }
    }

    private void Update()
    {
        if (GetComponent<Toggle>().isOn){
            PlayerPrefs.SetString("onBGM", "off");
        }
        else
        {
            PlayerPrefs.SetString("onBGM", "on");
        }
        
    }
}
