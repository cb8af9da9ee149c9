/*
 * Moves the object with the arrow keys at 2 units per second. It snaps the object to face one of
 * eight compass directions (0 is up, 90 is right, and so on in steps of 45 degrees) and plays its
 * Animation while a key is held.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    private float speed = 2.0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The two-key diagonals must be tested before the single keys; otherwise the single-key
        // branches would catch them first. If opposite keys are pressed together, the first
        // matching branch wins, so Up with Left and Right faces 315.
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            transform.eulerAngles = new Vector3(0f, 315f, 0f);
            // Translate moves along local forward after the facing is set, so the object moves the
            // way it now faces.
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            transform.eulerAngles = new Vector3(0f, 45f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            transform.eulerAngles = new Vector3(0f, 225f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            transform.eulerAngles = new Vector3(0f, 135f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.eulerAngles = new Vector3(0f, 270f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.eulerAngles = new Vector3(0f, 90f, 0f);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            this.GetComponent<Animation>().Play();
        }
    }
}
