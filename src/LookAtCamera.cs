/*
 * Turns its object every frame to face the main camera, which is looked up once in Awake; an error
 * is logged when there is no main camera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Transform m_Camera;
    private Transform m_Transform;

    private void Awake()
    {
        m_Transform = transform;
        Camera l_Camera = Camera.main;
        if (l_Camera)
        {
            m_Camera = l_Camera.transform;
        }
        else
        {
            Debug.LogError("Look at camera | Can't find camera");
        }
    }

    private void Update()
    {
        m_Transform.LookAt(m_Camera);
    }
}
