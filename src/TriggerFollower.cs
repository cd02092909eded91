/*
 * Handles the chaser touching the player: each hit costs health, knocks the player away and
 * refreshes the health label. Damage is 20 while timepassed is at most 10 seconds and 50 after;
 * knockback is 300, or 400 once the chaser's followspeed passes 5.
 */
using UnityEngine.UI;
using UnityEngine;

public class TriggerFollower : MonoBehaviour
{
    public GameObject player;
    public Transform playerpos;
    public Text healthText;
    public float power = 250;
    public bool alive = true;
    

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
       
    }
    void OnTriggerEnter(Collider other)
    {
         {
            if (other.gameObject.CompareTag("Player"))
            {
                if (GameObject.Find("Player").GetComponent<MoveBall>().timepassed <= 10)
                {
                    GameObject.Find("Player").GetComponent<MoveBall>().health = GameObject.Find("Player").GetComponent<MoveBall>().health - 20;
            
                }
                else
                {
                    GameObject.Find("Player").GetComponent<MoveBall>().health = GameObject.Find("Player").GetComponent<MoveBall>().health - 50;
            
                }
                // toChaser points from the player to this object, so its negation pushes the
                // player away from the chaser.
                Vector3 toChaser = transform.position - other.transform.position;
                toChaser.Normalize();
            if (GameObject.Find("Follow").GetComponent<FollowingScript>().followspeed <= 5)
            {
                power = 300;
            }
            else
            {
                power = 400;
            }
                other.GetComponent<Rigidbody>().AddForce(-toChaser * power);
                healthText.text = "Health" + GameObject.Find("Player").GetComponent<MoveBall>().health;
            // At zero or below, health is clamped to 0, alive is cleared and the player is
            // deactivated.
            if (GameObject.Find("Player").GetComponent<MoveBall>().health <= 0 && GameObject.Find("Player"))
            {
                GameObject.Find("Player").GetComponent<MoveBall>().health = 0;
                alive = false;
                // An inactive object is not returned by GameObject.Find, so the camera, chaser and
                // waypoint scripts stop moving once this runs.
                other.gameObject.SetActive(false);
                
            }
            

        

            

            }
        }
        
    }
}
