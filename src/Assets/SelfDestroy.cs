using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Called by name, so DestroyObject must keep this exact name.
        Invoke("DestroyObject", 5f);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
