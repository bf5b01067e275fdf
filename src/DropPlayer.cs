/*
 * Moves this object toward target[i] while move is true, and destroys man once player is within 1
 * unit of that target.
 */
using UnityEngine;

public class DropPlayer : MonoBehaviour
{
    Animation anim;
    public bool move;

    public Transform[] target;
    public int i;
    public float speed;
    public Transform player;
    public GameObject man;
    public GameObject players;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();

    }

    // Update is called once per frame
    void Update()
    {
        // Distance is taken from player, which need not be this object.
        float d = Vector3.Distance(player.position, target[i].position);
        if (move == true)
        {
            // Speed is in units per second; MoveTowards stops at the target without overshooting.
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target[i].position, step);
        }
        if (d <= 1)
        {
            Destroy(man);
        }

    }

      
}
