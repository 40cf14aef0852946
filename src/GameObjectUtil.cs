/*
 * Toggles its own GameObject, turning it off when active in the hierarchy and on otherwise.
 */
using UnityEngine;

public class GameObjectUtil : MonoBehaviour
{
    public void flipFlop()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
