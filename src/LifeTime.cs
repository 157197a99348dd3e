using UnityEngine;

public class LifeTime : MonoBehaviour
{
    public float Lifetime = 3f;

    // Start is called before the first frame update
    void Start()
    {
        // Lifetime is in seconds, counted from this component's Start.
        Destroy(gameObject, Lifetime);
    }
}
