// Stand-in for the third-party bloom image effect: nothing is rendered here, so it has nothing
// but the enabled switch it inherits.
using UnityEngine;

public class MobileBloom : MonoBehaviour
{
}
