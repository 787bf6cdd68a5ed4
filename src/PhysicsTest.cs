/*
 * Drives the ball in the portrait view. While the ball is held, it follows a finger or the mouse,
 * and a fast enough drag at release throws it as a physics body. Reset returns the ball to the
 * held state and spawns the monster named by OrientationChanger.monsterName, storing it back in
 * OrientationChanger. When the ball hits a Monster-tagged object, it hides that monster and sets
 * checkGetCha, then returns to landscape after two seconds. The throwing flag separates the held
 * and thrown states, and only Reset clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsTest : MonoBehaviour
{
    public Transform throwingTransform;
    public Transform resetTransform;
    public OrientationChanger orientationChanger;
    public GameObject rr_monsterPrefab;
    public GameObject bb_monsterPrefab;
    public GameObject yy_monsterPrefab;

    public GameObject txt_getcha;

    /// <summary>
    /// resetPosition is the local spot the held ball snaps back to; forceDir and force feed the
    /// parameterless Throw, and force also scales mouse drags.
    /// </summary>
    public Vector3 resetPosition, throwPosition, angVel, forceDir;
    public float force;

    public Transform ballPlane;
    private Rigidbody rigidBody;
    private Vector3 oldPosition = Vector3.zero;
    private bool throwing;
    private bool first;

    /// <summary>
    /// Movement of the last drag step, in screen pixels from touch but in world units from the
    /// mouse, both compared against ThrowingForce.
    /// </summary>
    public Vector3 delta;
    private float deltaTime;
    public float ThrowingForce = 0.5f;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
    }
    private void Start()
    {
        Reset();
        txt_getcha.SetActive(false);
    }

    private void Update()
    {
        // Input only moves the ball while it is held; after a throw nothing here runs until Reset
        // clears throwing.
        if (!throwing)
        {
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    TouchPhase phase = touch.phase;

                    Vector2 pos = touch.position;
                    Vector3 dest = new Vector3(pos.x, pos.y, 1f);
                    dest = Camera.main.ScreenToWorldPoint(dest);
                    transform.position = dest;

                    switch (phase)
                    {
                        case TouchPhase.Began:
                            break;
                        case TouchPhase.Moved:
                            // Only Moved updates delta, so a finger held still before lifting
                            // keeps its last moving delta.
                            delta = touch.deltaPosition;
                            deltaTime = touch.deltaTime;
                            break;
                        case TouchPhase.Stationary:
                            break;
                        case TouchPhase.Ended:
                            break;
                        case TouchPhase.Canceled:
                            break;
                    }
                }
                else
                {
                    // With no single touch, the release is judged from the stored delta; a weak
                    // swipe snaps the ball back, and this repeats every frame no finger is down.
                    if (delta.magnitude > ThrowingForce)
                    {
                        Vector3 dir = new Vector3(delta.y, -delta.x, delta.magnitude);//임의로 강도에 맞게 x y 를 바꾸어 던지기
                        Debug.Log("Dir: " + dir + " mag: " + delta.magnitude + " dt: " + deltaTime);

                        // Example: delta (0, 30) with deltaTime 0.016 gives dir (30, 0, 30),
                        // scaled by 9.84 to about (295.2, 0, 295.2).
                        Throw(dir * (1f - deltaTime) * 10f);
                    }
                    else
                    {
                        transform.localPosition = resetPosition;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    Vector3 dest = Input.mousePosition;
                    dest.z = transform.position.z - Camera.main.transform.position.z;
                    dest = Camera.main.ScreenToWorldPoint(dest);

                    // first is cleared on release, so each press starts from where it is made.
                    if (!first)
                    {
                        first = true;
                        oldPosition = dest;
                    }

                    // On the first frame of a press delta is zero; after that it is the
                    // world-space movement since the previous frame.
                    delta = dest - oldPosition;

                    oldPosition = dest;

                    transform.position = dest;
                }
                else
                {
                    first = false;
                    // delta still holds the last held frame's movement, so only a drag still
                    // moving at release throws: with the default 0.5, a magnitude of 0.8 throws
                    // and 0.3 snaps back.
                    if (delta.magnitude > ThrowingForce)
                    {
                        Throw(delta * force);
                    }
                    else
                    {
                        transform.localPosition = resetPosition;
                    }
                }
            }
        }
    }

    public void Reset()
    {
        delta = Vector3.zero;
        throwing = false;
        transform.SetParent(resetTransform);
        orientationChanger.ClearMonster();
        transform.rotation = Quaternion.identity;
        rigidBody.isKinematic = true;
        rigidBody.angularVelocity = Vector3.zero;
        // The collider stays off while held; afterBallPlane turns it back on 0.1 s after a throw.
        GetComponent<SphereCollider>().enabled = false;

        // These are the int overloads, so the maximum is excluded: x is -2 to 1, y is 0 to 9, z is
        // 5 or 6.
        Vector3 newpos = new Vector3(Random.Range(-2, 2), Random.Range(0, 10), Random.Range(5, 7));


        // A name matching none of the three prefabs leaves no monster spawned.
        if (orientationChanger.monsterName == "rr")
        {

            var newMonster = Instantiate(rr_monsterPrefab, newpos, Quaternion.identity);
            orientationChanger.monster = newMonster;
        }
        if (orientationChanger.monsterName == "bb")
        {

            var newMonster = Instantiate(bb_monsterPrefab, newpos, Quaternion.identity);
            orientationChanger.monster = newMonster;
        }
        if (orientationChanger.monsterName == "yy")
        {

            var newMonster = Instantiate(yy_monsterPrefab, newpos, Quaternion.identity);
            orientationChanger.monster = newMonster;
        }
    }

    public void Throw()
    {
        // The guard turns repeat calls into no-ops until Reset.
        if (throwing) return;
        throwing = true;
        transform.SetParent(throwingTransform);
        transform.rotation = Quaternion.identity;
        rigidBody.isKinematic = false;
        rigidBody.AddForce(forceDir * force);
        rigidBody.angularVelocity = angVel;
        StartCoroutine(afterBallPlane());
    }
    public void Throw(Vector3 dir)
    {
        if (throwing) return;
        throwing = true;
        transform.SetParent(throwingTransform);
        transform.rotation = Quaternion.identity;
        rigidBody.isKinematic = false;
        rigidBody.AddForce(dir);
        rigidBody.angularVelocity = angVel;
        StartCoroutine(afterBallPlane());
    }

    private IEnumerator afterBallPlane()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<SphereCollider>().enabled = true;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Monster")
        {
            txt_getcha.SetActive(true);
            // Hides the monster and turns off its collider without destroying it, so it is hit once.
            // ClearMonster destroys it when the view returns to landscape.
            col.gameObject.GetComponent<MeshRenderer>().enabled = false;
            col.gameObject.GetComponent<Collider>().enabled = false;
            orientationChanger.checkGetCha = true;
            // Landscape destroys the monster; the next Reset only comes through
            // ChangeOriToPortrait.
            StartCoroutine(ReturnToMapAfterGetcha());
        }
    }
    private IEnumerator ReturnToMapAfterGetcha()
    {
        yield return new WaitForSeconds(2);
        txt_getcha.SetActive(false);
        orientationChanger.ChangeOriToLandscape();
    }
}
