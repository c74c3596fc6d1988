// Pegs object to face camera, overrides all other rotations.

using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    Camera referenceCamera;

    void Awake ()
    {
        if (!referenceCamera)
        {
            referenceCamera = Camera.main;
        }
    }

    void Update ()
    {
        Vector3 p = referenceCamera.transform.position;
        Vector3 u = referenceCamera.transform.rotation * Vector3.up;
        transform.LookAt(p, u);
    }
}
