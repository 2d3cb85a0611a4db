/*
 * Waits 0.1 seconds, spawns one magicCube copy at this object's position, schedules that copy for
 * destruction 0.1 seconds later, and removes only this component.
 */
using System.Collections;
using UnityEngine;

public class MagicCubeGenerator : MonoBehaviour
{
    public GameObject magicCube;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        var magicCubeGo = Instantiate(magicCube, transform.position, Quaternion.identity) as GameObject;
        Destroy(magicCubeGo, 0.1f);
        Destroy(this);
    }
}
