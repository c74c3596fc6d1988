/*
 * Builds a projector blob shadow below this object at start-up. An offset child holds a grandchild
 * that carries an orthographic Projector aimed down. Each Update then forces the grandchild's
 * world X rotation back to 90 while keeping its Y and Z, so parent pitch or roll can't tilt the
 * projection. Euler is a small mutable holder that is turned into a Vector3 for assignment.
 */
using UnityEngine;

public class EffectShadow : MonoBehaviour {
    public float shadowSize = 0.5f;
    public Material materialReference;
    public float axisOffsetY = 0;
    public float positionOffsetX = 0f;
    public float positionOffsetY = 0f;
    public float positionOffsetZ = 0f;
    public bool isDesignMode = false;
    float shadowSizeLast;
    float positionX;
    float positionY;
    float positionZ;
    Euler euler;
    GameObject shadow;
    GameObject shadowChild;
    Projector projector;

    void Start () {
        shadow = new GameObject();
        shadow.transform.parent = transform;
        shadow.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The child is first placed at the parent's origin, and the offsets are then added in
        // world space, so parent rotation and scale don't affect them.
        positionX = shadow.transform.position.x + positionOffsetX;
        positionY = shadow.transform.position.y + positionOffsetY;
        positionZ = shadow.transform.position.z + positionOffsetZ;
        shadow.transform.position = new Vector3(positionX, positionY, positionZ);
        shadow.transform.localScale = new Vector3(1f, 1f, 1f);
        shadow.name = "__shadowOffset";
        isDesignMode = false;

        shadowChild = new GameObject();
        shadowChild.name = "__shadowRotation";
        shadowChild.transform.parent = shadow.transform;
        shadowChild.transform.localPosition = new Vector3(0f, 0f, 0f);
        shadowChild.transform.localScale = new Vector3(1f, 1f, 1f);
        // An X angle of 90 aims the projector straight down. axisOffsetY turns the projected shape
        // around the vertical axis.
        shadowChild.transform.eulerAngles = new Vector3(90f, axisOffsetY, 0f);
        shadowChild.AddComponent<Projector>();

        projector = shadowChild.GetComponent<Projector>();
        if (materialReference)
        {
            projector.material = materialReference;
        }
        else
        {
            Debug.Log("Projector shadow assigned to [" + name + "] lacks material");
        }

        // A negative size is flipped rather than rejected, so -0.5 becomes 0.5.
        if (shadowSize < 0)
        {
            shadowSize = Mathf.Abs(shadowSize);
        }

        // The projection reaches only 3 units down from the grandchild, so surfaces farther below
        // get no shadow.
        projector.nearClipPlane = 0.0f;
        projector.farClipPlane = 3.0f;
        projector.orthographic = true;
        projector.orthographicSize = shadowSize;
    }

    void Update ()
    {
        // Only world X is pinned. Y and Z are read back from the current rotation, so turning
        // about the vertical still follows the parent.
        euler.x = 90f;
        euler.y = shadowChild.transform.eulerAngles.y;
        euler.z = shadowChild.transform.eulerAngles.z;
        shadowChild.transform.eulerAngles = euler.xyz;
    }
}

struct Euler
{
    public float x; public float y; public float z;
    public Vector3 xyz
    {
        get
        {
            return new Vector3(this.x, this.y, this.z);
        }
    }
}
