/*
 * Each frame, smoothly moves the camera toward a point that puts the Player-tagged object at a
 * fixed offset from screen centre, with the camera's height kept at zero.
 */
using UnityEngine;


public class CamFollow : MonoBehaviour
{
    Transform player;       
    
    public float dampTime = 0.1f;
    private Vector3 velocity = Vector3.zero;
    
    void Awake()
    {
        player=GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update ()
    {
        if (player)
        {
            Vector3 point = camera.WorldToViewportPoint(player.position);
            // This gives the shift that moves the screen centre onto the player plus (5,1.5,0),
            // measured at the player's depth. Example: if the centre is at (0,0,10) and the player
            // is at (0,0,10), the shift is (5,1.5,0).
            Vector3 center = player.position + new Vector3(5,1.5f,0) - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + center;
            destination.y=0;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }   
    }
}
