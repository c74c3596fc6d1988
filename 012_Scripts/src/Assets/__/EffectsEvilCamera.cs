/*
 * Turns the main camera's yaw toward a target using an accelerating, damped angular velocity.
 * EvilCameraInit must run first: it registers the static instance and records the starting yaw
 * that all angles are measured from. Update does nothing until isActive is set, and it then needs
 * target.
 */
using UnityEngine;

public class EffectsEvilCamera : MonoBehaviour
{
    public bool isActive = false;
    public float angleAccelerate;
    public float angleDecelerate;
    public float angleVelocityMax;
    public float angleCenterDead;
    public float angleOuterLimits;
    public GameObject target;
    public static EffectsEvilCamera evilCamera;
    float angleDelta;
    float angle180;
    float angle = 0f;
    float angleStartOffset;
    bool isOutside;
    float angleVelocity;
    Vector3 positionOld;
    Vector2 positionTemp;

    public void EvilCameraInit()
    {
        evilCamera = this;
        angleStartOffset = Camera.main.transform.eulerAngles.y;
    }

    void Update()
    {
        if (isActive)
        {
            // Z is negated so that Atan2 plus 90 gives the yaw that faces the target. A target
            // straight along +Z gives 0; one along +X gives 90.
            positionTemp.x = target.transform.position.x - Camera.main.transform.position.x;
            positionTemp.y = Camera.main.transform.position.z - target.transform.position.z;

            angle = Mathf.Atan2(positionTemp.y, positionTemp.x) * Mathf.Rad2Deg + 90.0f;

            Vector3 temp = Camera.main.transform.eulerAngles;
            float rawAngle = temp.y;
            // Yaw relative to the start is wrapped to [0,360) and then to [-180,180). For example,
            // 200 gives a base of 1, so 200 − 360 = −160, while 100 stays at 100.
            float angleNormalized = Mathf.Repeat(rawAngle - angleStartOffset, 360.0f);
            float angleBase = Mathf.Floor(angleNormalized / 180.0f);
            angle180 = angleNormalized - angleBase * 360.0f;
            // The start offset is added back because angle is an absolute yaw while angle180 is
            // relative to the start.
            angleDelta = angle180 - angle + angleStartOffset;

            // Past either outer limit, with the sign of the difference pushing the camera farther
            // out, acceleration is suppressed and the velocity only decays.
            if ((angle180 < -angleOuterLimits && angleDelta >= 0f) || (angle180 >= angleOuterLimits && angleDelta < 0f))
            {
                isOutside = true;
            }
            else
            {
                isOutside = false;
            }

            // Outside the dead zone, acceleration has the opposite sign to the difference, which
            // steers the yaw toward the target.
            if (Mathf.Abs(angleDelta) > angleCenterDead && isOutside == false)
            {
                angleVelocity -= Time.deltaTime * angleDelta * angleAccelerate;
            }

            if (Mathf.Abs(angleVelocity) > angleVelocityMax)
            {
                angleVelocity = angleVelocityMax * Mathf.Sign(angleVelocity);
            }

            // Velocity with the same sign as the difference moves the camera away from the target,
            // so it is braked, and it is always braked outside the limits. Below 0.35 it snaps to
            // zero so the camera settles.
            if ((angleVelocity >= 0.0f && angleDelta >= 0.0f) || (angleVelocity < 0.0f && angleDelta < 0.0f) || isOutside )
            {
                angleVelocity -= angleVelocity * angleDecelerate * Time.deltaTime;

                if (Mathf.Abs(angleVelocity) < 0.35f)
                {
                    angleVelocity = 0.0f;
                }
            }

            // Only a quarter of the velocity is applied, in degrees per second.
            Camera.main.transform.eulerAngles = new Vector3(temp.x, temp.y + angleVelocity * 0.25f * Time.deltaTime, temp.z);
        }
    }
}
