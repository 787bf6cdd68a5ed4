/*
 * Switches between a landscape map view and a portrait throwing view by toggling two placeholder
 * objects. Going to landscape destroys the current monster, and going to portrait calls
 * PhysicsTest.Reset, which spawns a new monster chosen by monsterName. checkGetCha is set by
 * PhysicsTest on a hit and consumed by catBox.
 */
using UnityEngine;

public class OrientationChanger : MonoBehaviour
{
    public Transform fakeMap;
    public Transform placeHolderLandscape;
    public Transform placeHolderPortrait;
    public PhysicsTest physicsTest;

    public GameObject monster;
    public WebCamRawImage webCamRawImage;
    public string monsterName;
    public bool checkGetCha;
    /// <summary>
    /// Captured once in Awake, so the logged sizes don't follow later rotations.
    /// </summary>
    private int width, height;

    private void Awake()
    {
        width = Screen.width;
        height = Screen.height;
        checkGetCha = false;
    }

    public void ClearMonster()
    {
        Destroy(monster);
    }

    public void ChangeOriToLandscape()
    {
        ClearMonster();
        Debug.Log("Landscape: " + width + " " + height + " " + Screen.currentResolution.ToString());
        placeHolderLandscape.gameObject.SetActive(true);
        placeHolderPortrait.gameObject.SetActive(false);
    }
    public void ChangeOriToPortrait()
    {
        Debug.Log("Portrait: " + width + " " + height + " " + Screen.currentResolution.ToString());
        placeHolderLandscape.gameObject.SetActive(false);
        placeHolderPortrait.gameObject.SetActive(true);
        physicsTest.Reset();
    }

    private void Update()
    {
        //minimap 카메라 체크
        if (placeHolderLandscape.gameObject.activeSelf == true)
        {
            // Moving the fake map far off to the side keeps it out of view whenever the landscape
            // placeholder is inactive.
            fakeMap.transform.localPosition = Vector3.zero;
        }
        else
        {
            fakeMap.transform.localPosition = new Vector3(10000, 0,0);
        }
    }
}
