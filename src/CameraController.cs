using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;
    
    // Start is called before the first frame update
    void Start()
    {
        // Offset is captured once from the scene layout and kept fixed, so the camera follows
        // without rotating.
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Stops following once the player object is deactivated and Find no longer returns it.
        if (GameObject.Find("Player"))
        {
        transform.position = player.transform.position + offset;
        }
    }
}
