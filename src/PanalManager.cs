/*
 * levelcomplete activates the assigned levelClear object; slide is only held.
 */
using UnityEngine;

public class PanalManager : MonoBehaviour
{
    public GameObject slide;
    public GameObject levelClear;

    public void levelcomplete()
    {
        levelClear.SetActive(true);
    }
}
