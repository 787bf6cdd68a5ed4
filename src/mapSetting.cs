/*
 * Ten seconds after Awake, finds three containers by their exact names. It then takes each
 * container's school child, makes its BoxCollider a trigger, adds it to missionList and tags it
 * Area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mapSetting : MonoBehaviour
{
    [SerializeField]
    public List<Transform> missionList;
    Transform sampleM;
    [SerializeField]
    public List<GameObject> missionTemps;

    void Awake()
    {
        StartCoroutine("buildingLoad");

    }

    IEnumerator buildingLoad(){
        // The delay gives the containers time to appear; if any lookup finds nothing, the loop
        // fails on it.
        yield return new WaitForSeconds(10f);
        missionTemps.Add(GameObject.Find("Container -338.3262 0 -279.2191"));
        missionTemps.Add(GameObject.Find("Container -360.6772 0 -383.0167"));
        missionTemps.Add(GameObject.Find("Container -39.14177 0 -299.906"));
        for (int i = 0; i < missionTemps.Count; i++){
            sampleM = missionTemps[i].transform.Find("school");
            sampleM.GetComponent<BoxCollider>().isTrigger = true;
            missionList.Add(sampleM);
            missionList[i].tag = "Area";
        }
    }

    void missionAreaSetting(Transform miTemp)
    {
       
        // Tagging the component tags its whole GameObject.
        var script = miTemp.GetComponent<Item>();
        script.tag = "Area";

    }

    
}
