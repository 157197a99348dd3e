using UnityEngine;

public class MoveToRootOnStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Detaching keeps the world position, and the object stops following its former parent.
        transform.parent = null;
    }
}
