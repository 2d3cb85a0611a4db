/*
 * Spawns a copy of the fadeToWhite prefab each time FadeToWhite is called.
 */
using UnityEngine;

public class MainScreenFader : MonoBehaviour
{
    public GameObject fadeToWhite;

    public void FadeToWhite()
    {
        Instantiate(fadeToWhite);
    }
}
