/*
 * When an object carrying a Ball enters this trigger, this object's name is added to the ball's
 * collisionName list unless it is already there.
 */
using UnityEngine;

public class GoalCheckTrigger : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        Ball ball = other.gameObject.GetComponent<Ball>();
        if (null != ball)
        {
            Debug.Log("GoalCheck Trigger");
            if (false == ball.collisionName.Contains(gameObject.name))
            {
                ball.collisionName.Add(gameObject.name);
            }
        }
    }
}
