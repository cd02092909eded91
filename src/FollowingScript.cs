/*
 * Moves a chaser toward the player ball at a speed that grows with the run time, and reloads the
 * scene on R or quits on Escape. It faces the player every frame but only advances, by 0.01 ×
 * followspeed units per frame, while MoveBall.running is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class FollowingScript : MonoBehaviour
{

    public GameObject player;
    public Transform playerPos;
    public float followspeed = 3;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void restartScene()
    {
        int id = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(id);
    }

    public void doExit()
    {
        Application.Quit();
    }


    // Update is called once per frame
    void Update()
    {
        if (followspeed <= 10 && GameObject.Find("Player"))
        {
            // Growth scales with timepassed: at 5 seconds followspeed gains 0.005 per frame; past
            // 10 the gain is a hundred times smaller, and past 15 it stops.
            followspeed += GameObject.Find("Player").GetComponent<MoveBall>().timepassed / 1000;
        }
        else if (followspeed <= 15 && GameObject.Find("Player"))
        {
            followspeed += GameObject.Find("Player").GetComponent<MoveBall>().timepassed / 100000;
        }
        
        if (GameObject.Find("Player"))
        {
           transform.LookAt(playerPos.position);
        
           if(GameObject.Find("Player").GetComponent<MoveBall>().running == true)
           {
                transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 0.01f * followspeed);
           }
        }
        if(Input.GetKey(KeyCode.R))
        {
            restartScene();
            
        }
        if(Input.GetKey(KeyCode.Escape))
        {
            doExit();
            
        }

    }

}
