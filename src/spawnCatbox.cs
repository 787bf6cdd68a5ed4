/*
 * While enabled, repeatedly waits 10 to 30 s and spawns a catBox prefab loaded from Resources.
 * Each box gets a random lifetime of 60 to 120 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawnCatbox : MonoBehaviour
{
    public bool isSpawn;
    public float spawnDelay = 1.5f;
    private float spawnTimer;
    private Vector3[] positions = new Vector3[5];

    void Awake()
    {
        
    }

    void OnEnable()
    {
        StartCoroutine("CreatBox");
    }

    IEnumerator CreatBox()
    {//random spawnTime
        float randomTime = Random.Range(10f, 30f);
        yield return new WaitForSeconds(randomTime);
        // Places the box in a 60×60 square around the spawner.
        Vector3 randWithinSquare = new Vector3(transform.position.x + Random.Range(-30f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, 30f));
        // The prefab is loaded from Resources on each spawn.
        var newBox = Instantiate((GameObject)Resources.Load("Cats/catBox"), randWithinSquare, Quaternion.identity);
        newBox.GetComponent<catBox>().aliveTime = Random.Range(60f, 120f);
        // Starting itself again after each spawn keeps the loop going.
        StartCoroutine("CreatBox");
    }

}
