/*
 * Holds a single inspector-set integer area index on its GameObject.
 */
using UnityEngine;

public class NavigationAreaTag : MonoBehaviour
{
    public int areaIndex;
}
