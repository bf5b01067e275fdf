/*
 * Each frame, moves this object smoothly toward a point one unit behind the selected bus's target
 * and copies that bus's rotation. Start snaps it onto the target after a 0.01 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceFollow : MonoBehaviour
{

    /// <summary>
    /// Indexed by selectedBus, so it needs one entry per selectable bus, like playerBus.
    /// </summary>
    public Transform[] target;

    private int selectedBus;

    private float yVelocity = 0f;

    public Transform[] playerBus;

    public float smoothTime = 0.3f;

    private float rotSpeed = 360f;

    public float distance = 1f;

    private Vector3 velocity = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        // A stored 1 selects index 0.
        selectedBus = PlayerPrefs.GetInt("truckSelected") - 1;

        StartCoroutine(follower(0.01f));

    }

    IEnumerator follower(float s)
    {
        yield return new WaitForSeconds(s);
        transform.position = target[selectedBus].position;
    }

    // Update is called once per frame
    void Update()
    {

        float targetY = Mathf.SmoothDampAngle(transform.eulerAngles.y, target[selectedBus].eulerAngles.y, ref yVelocity, 5.0f);

        Vector3 targetPos = target[selectedBus].position;
        targetPos += Quaternion.Euler(0f, targetY, 0f) * new Vector3(0f, 0f, -distance);

        this.transform.rotation = playerBus[selectedBus].rotation;
        // TransformPoint uses the target's rotation and scale, so "one unit behind" follows the
        // target's facing direction.
        Vector3 goPos = target[selectedBus].TransformPoint(new Vector3(0, 0f, -1));

        // smoothTime (0.3 s by default) sets how far the follower lags behind that point.
        transform.position = Vector3.SmoothDamp(transform.position, goPos, ref velocity, smoothTime);

        Vector3 relativePos = target[selectedBus].position - transform.position;

        Quaternion rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(relativePos), rotSpeed * Time.deltaTime);

    }
}
