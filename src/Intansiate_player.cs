/*
 * Genrate places a new copy of player at spawnPoint's position and rotation.
 */
using UnityEngine;

public class Intansiate_player : MonoBehaviour
{
    public GameObject player;
    public Transform spawnPoint;

    public void Genrate()
    {
        Instantiate(player, spawnPoint.position, spawnPoint.rotation);
    }
}
