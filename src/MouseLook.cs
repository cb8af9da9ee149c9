/*
 * Rotates the object from mouse movement, with sensitivity in degrees per second per axis unit.
 * For example, an axis value of 0.01 over a 0.016 s frame at 700 turns the object by 0.112
 * degrees.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    private float rotationX = 0.0f;
    private float rotationY = 0.0f;
    public float sensitivity = 700.0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis("Mouse X");
        float y = Input.GetAxis("Mouse Y");

        rotationY += x * Time.deltaTime * sensitivity;
        rotationX += y * Time.deltaTime * sensitivity;

        // C# % keeps the sign, so each angle stays between -360 and 360.
        rotationY %= 360.0f;
        rotationX %= 360.0f;

        // Pitch is negated because a positive X Euler angle tilts the view down in Unity.
        transform.eulerAngles = new Vector3(-rotationX, rotationY, 0);
    }
}
