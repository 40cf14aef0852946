// Stand-in for the UniShare share plug-in: only the field that the scripts read. Sharing is not
// rebuilt; blockcontrol is false unless set.
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public bool blockcontrol;
}
