using UnityEngine;

public class Boost : MonoBehaviour
{

    public AudioSource crystalsource;
    // Start is called before the first frame update
    void Start()
    {
        crystalsource = GetComponent<AudioSource>();
        // Tilts the crystal upright once, so the per-frame spin below turns it about its upright
        // axis.
        transform.Rotate(-90, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, 2, 0);
        
        
    }

}
