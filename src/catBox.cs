/*
 * A floating pickup on the map that spins, bobs between heights 10 and 16, and destroys itself
 * once its timer passes aliveTime. Every three seconds it checks its distance to the Avatar, and
 * only within 50 units does a tap count. A tap sets OrientationChanger.monsterName from the Item's
 * sprite name and marks this box as the tapped one. When a throw hits (checkGetCha set), the
 * tapped box adds its Item to the inventory and destroys itself a second later.
 */
using System.Collections;


using UnityEngine;

using System;


using UnityEngine.UI;

using UnityEngine.EventSystems;



public class catBox : MonoBehaviour

{    
[SerializeField]

private GameObject clickMessage;



[SerializeField]

private float timer;



public Inventory inventory;

private OrientationChanger orienta;

private Transform _player;



[SerializeField]

private float _distance;



private Vector3 _thisPosition;

private Vector3 _playerPosition;



[SerializeField]

public float aliveTime = 10;

private bool upState = true;

public bool areaOn = true;

/// <summary>
/// Shared by all boxes, so only the most recently tapped one can collect.
/// </summary>
private static catBox tapped;
    

void Awake()
    {
        // Scene objects are found by name and hierarchy path, so renaming any of them breaks this
        // lookup.
        clickMessage = GameObject.Find("Canvas_ui").transform.Find("txt").Find("txt_map_find").gameObject;
        inventory = GameObject.Find("Canvas_ui").transform.Find("p_Pack").Find("CATPack").Find("Panel").Find("Inventory").GetComponent<Inventory>();
        // Starts at height 10, the bottom of the bobbing range.
        transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        Color color = new Color(UnityEngine.Random.value,UnityEngine.Random.value,UnityEngine.Random.value, 1);
        GetComponent<Renderer>().material.color = color;
        _player = GameObject.Find("Avatar").transform;
        orienta = GameObject.Find("OrientationChanger").GetComponent<OrientationChanger>();
    }


    void OnEnable(){
        StartCoroutine("distanceFromAvata");
    }

    private void Update()
    {
        if (PlayerPrefs.GetString("onBGM") == "on")
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
        transform.Rotate(20 * Time.deltaTime, -20 * Time.deltaTime, -20 * Time.deltaTime, Space.Self);

        // Between 10 and 16 the direction is kept, so the box travels the whole range before
        // turning.
        if (transform.position.y < 10){
            upState = true;
        }else if (transform.position.y > 16){
            upState = false;
        }

        if (upState)
        {
            transform.Translate(Vector3.up * 6 * Time.deltaTime, Space.World);
        }
        else if(!upState)
        {
            transform.Translate(Vector3.up * -6 * Time.deltaTime, Space.World);
        }



        timer += Time.deltaTime;
        // The default of 10 s is overwritten by spawnCatbox with 60 to 120 s.
        if (aliveTime < timer){//일정시간 지나면 없어짐
            Destroy(gameObject);
        }

        // Every live box polls the shared flag, but only the last tapped box clears it and gets
        // the item.
        if (orienta.checkGetCha && tapped == this){
            orienta.checkGetCha = false;
            inventory.AddItem(GetComponent<Item>());
            StartCoroutine(DestroyObjInSecond(1f));
        }
            
    }
   public void OnMouseDown()
    {
        if (areaOn)
        {
            Debug.Log("box click");
            orienta.monsterName = GetComponent<Item>().spriteNeutral.name;
            tapped = this;

            clickMessage.SetActive(true);
            GetComponent<AudioSource>().Play();
        }
        
    }


    IEnumerator distanceFromAvata(){
        yield return new WaitForSeconds(3f);
        _thisPosition = transform.position;
        _playerPosition = _player.position;
        _distance = Vector3.Distance(_thisPosition, _playerPosition);
        // A distance of exactly 50 still counts as in range.
        if(_distance <= 50){
            areaOn = true;
        }
        else{
            areaOn = false;
        }
        // Restarting itself makes this a loop that runs every three seconds.
        StartCoroutine("distanceFromAvata");
    }
    private IEnumerator DestroyObjInSecond(float second)
    {
        yield return new WaitForSeconds(second);
        Debug.Log("ar나오기");
        Destroy(this.gameObject);
    }
}
