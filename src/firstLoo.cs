/*
 * Plays an intro sequence and then loads the TEST scene. Each coroutine shows its object, waits,
 * hides it and starts the next one, in the order loGo, a, b, c, d, e, f. loGo stays for 4 s and
 * the others for 2 s each, so a is shown from 4 to 6 s and f from 14 s. f is never hidden: after
 * its 2 s, at 16 s, the scene changes instead. Each frame, the AudioSource also follows the onBGM
 * preference.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


using UnityEngine.SceneManagement;

public class firstLoo : MonoBehaviour
{
    public GameObject loGo;
    public GameObject a;
    public GameObject b;
    public GameObject c;
    public GameObject d;
    public GameObject e;
    public GameObject f;
    void Start()
    {
        
        StartCoroutine(SetActiveObjInSecond(loGo,4f));
        
    }

    private void Update()
    {
        // Any value other than "on", including a missing key, mutes the intro audio.
        if (PlayerPrefs.GetString("onBGM") == "on")
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
    }


    IEnumerator SetActiveObjInSecond(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        // Passes the next object explicitly; the second argument is the wait in seconds.
        StartCoroutine(SetActiveObjInSeconda(a, 2f));
    }
    IEnumerator SetActiveObjInSeconda(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        StartCoroutine(SetActiveObjInSecondb(b, 2f));
    }
    IEnumerator SetActiveObjInSecondb(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        StartCoroutine(SetActiveObjInSecondc(c, 2f));
    }
    IEnumerator SetActiveObjInSecondc(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        StartCoroutine(SetActiveObjInSecondd(d, 2f));
    }
    IEnumerator SetActiveObjInSecondd(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        StartCoroutine(SetActiveObjInSeconde(e, 2f));
    }
    IEnumerator SetActiveObjInSeconde(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        obj.SetActive(false);
        StartCoroutine(SetActiveObjInSecondf(f, 2f));
    }
    IEnumerator SetActiveObjInSecondf(GameObject obj, float second)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(second);
        // Loading the scene ends the sequence.
        SceneManager.LoadScene("TEST");
    }
}
