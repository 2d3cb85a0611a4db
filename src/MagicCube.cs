/*
 * Fades its GameObject out with an AutoTransparent component and destroys it 0.2 seconds after
 * starting.
 */
using UnityEngine;

public class MagicCube : MonoBehaviour
{
    public void Start ()
    {
        gameObject.AddComponent<AutoTransparent>().BeTransparent();
        Destroy(gameObject, 0.2f);
    }
}
