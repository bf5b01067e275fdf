/*
 * Every frame turns its object to face target while collide is set, and target_1 otherwise;
 * whichever one is chosen must be assigned.
 */
using UnityEngine;

public class ArrowDirection : MonoBehaviour
{
    public bool collide;
    public Transform target;
    public Transform target_1;

    void Update()
    {
        if (collide)
        {
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
        }
        else
        {
            transform.rotation = Quaternion.LookRotation(target_1.position - transform.position);
        }
    }
}
