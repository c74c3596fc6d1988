/*
 * Exposes Camera methods and properties as graph nodes, each a sealed ScriptAction with tagged
 * input and output port fields. Every node reads its camera port and then any other inputs, and
 * acts only when the camera is non-null. Conversion and getter nodes write a default into their
 * output when there is no camera: a zero vector, zero ray, zero rect, 0, false or a zero struct.
 * Setter nodes simply skip the assignment. Each OnExecuted ends with SetAsDone on both branches.
 * The nodes share no state. The one coupling between them is in the Camera itself: an aspect
 * written by the Set Camera Aspect node stays in force until the Reset Aspect node runs.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Reset Aspect", "Revert the aspect ratio to the screen's aspect ratio.", UnityDocsFunction = "Camera.ResetAspect")]
    internal sealed class CameraCallResetAspect : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        /// <summary>
        /// Undoes a value written by CameraSetAspect, so the camera again follows the
        /// width-to-height ratio of its screen area.
        /// </summary>
        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            // Unity's overloaded == also treats a destroyed camera as null, so a node wired to a
            // deleted camera is skipped quietly.
            if (cam != null)
            {
                cam.ResetAspect();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Screen Point To Ray", "Returns a ray going from camera through a screen point.", UnityDocsFunction = "Camera.ScreenPointToRay")]
    internal sealed class CameraCallScreenPointToRay : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The screen position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The resulting ray.")]
        private OutputPort<Ray> result = new OutputPort<Ray>();

        /// <summary>
        /// Only x and y of the position are used, as pixels from the bottom-left of the screen. The
        /// z component does not affect the ray.
        /// </summary>
        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // Example: on a 1920x1080 camera, (960, 540, 0) gives a ray from the camera
                // through the centre of the view.
                Ray r = cam.ScreenPointToRay(position);
                result.Value = r;
            }
            else
            {
                // The default Ray has both its origin and its direction set to zero, so consumers
                // can spot the missing camera by its zero-length direction.
                result.Value = new Ray();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Screen To Viewport Point", "Transforms position from screen space into viewport space.", UnityDocsFunction = "Camera.ScreenToViewportPoint")]
    internal sealed class CameraCallScreenToViewportPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The screen position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The viewport position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // Pixels are divided by the camera's pixel size. For example, (960, 540) on a
                // 1920x1080 camera becomes (0.5, 0.5).
                Vector3 r = cam.ScreenToViewportPoint(position);
                result.Value = r;
            }
            else
            {
                // A zero vector is also the real answer for the bottom-left screen corner, so this
                // output alone cannot tell a missing camera from that point.
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Screen To World Point", "Transforms position from screen space into world space.", UnityDocsFunction = "Camera.ScreenToWorldPoint")]
    internal sealed class CameraCallScreenToWorldPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The screen position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The world position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // The z of the input is read as a distance in world units in front of the camera.
                // With z set to 0, a perspective camera returns its own position, whatever x and y
                // are.
                Vector3 r = cam.ScreenToWorldPoint(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Viewport Point To Ray", "Returns a ray going from camera through a viewport point.", UnityDocsFunction = "Camera.ViewportPointToRay")]
    internal sealed class CameraCallViewportPointToRay : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The viewport position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The resulting ray.")]
        private OutputPort<Ray> result = new OutputPort<Ray>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // Viewport x and y run from (0,0) at the bottom-left to (1,1) at the top-right, so
                // (0.5, 0.5) casts the ray through the centre of the view.
                Ray r = cam.ViewportPointToRay(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Ray();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Viewport To Screen Point", "Transforms position from viewport space into screen space.", UnityDocsFunction = "Camera.ViewportToScreenPoint")]
    internal sealed class CameraCallViewportToScreenPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The viewport position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The screen position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // Scales by the pixel size. For example, (0.5, 0.5) on a 1920x1080 camera becomes
                // (960, 540).
                Vector3 r = cam.ViewportToScreenPoint(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera Viewport To World Point", "Transforms position from viewport space into world space.", UnityDocsFunction = "Camera.ViewportToWorldPoint")]
    internal sealed class CameraCallViewportToWorldPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The viewport position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The world position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // As with the screen-to-world node, z is the world-space distance from the camera.
                // Leaving it at 0 collapses every viewport point of a perspective camera to the
                // camera position.
                Vector3 r = cam.ViewportToWorldPoint(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera World To Screen Point", "Transforms position from world space into screen space.", UnityDocsFunction = "Camera.WorldToScreenPoint")]
    internal sealed class CameraCallWorldToScreenPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The world position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The screen position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // The returned x and y are pixels. The returned z is the distance in world units
                // in front of the camera, so a negative z marks a point behind it.
                Vector3 r = cam.WorldToScreenPoint(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Camera World To Viewport Point", "Transforms position from world space into viewport space.", UnityDocsFunction = "Camera.WorldToViewportPoint")]
    internal sealed class CameraCallWorldToViewportPoint : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("position", "The world position.")]
        private InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPortAttribute("result", "The viewport position.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            Vector3 position = pos.GetValue();
            if (cam != null)
            {
                // x and y fall between 0 and 1 only for points inside the camera's view, and z
                // again holds the distance from the camera.
                Vector3 r = cam.WorldToViewportPoint(position);
                result.Value = r;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera Aspect", "Gets the aspect ratio of a Camera.", UnityDocsFunction = "Camera-aspect")]
    internal sealed class CameraGetAspect : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("aspect", "The resulting aspect ratio from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // The aspect is width divided by height. For example, a 1920x1080 view gives about
                // 1.778.
                result.Value = cam.aspect;
            }
            else
            {
                // A real aspect ratio is positive, so 0 lets downstream nodes tell that no camera
                // was supplied.
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera BackgroundColor", "Gets the background color of a Camera.", UnityDocsFunction = "Camera-backgroundColor")]
    internal sealed class CameraGetBackgroundColor : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("backgroundColor", "The resulting background color from the Camera.")]
        private OutputPort<Color> result = new OutputPort<Color>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                result.Value = cam.backgroundColor;
            }
            else
            {
                // new Color() is (0,0,0,0), which is fully transparent. It differs from the opaque
                // Color.black that the setter node uses as its default input.
                result.Value = new Color();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera ClearFlags", "Gets the clear flags of a Camera.", UnityDocsFunction = "Camera-clearFlags")]
    internal sealed class CameraGetClearFlags : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("clearFlags", "The resulting clear flags from the Camera.")]
        private OutputPort<CameraClearFlags> result = new OutputPort<CameraClearFlags>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                result.Value = cam.clearFlags;
            }
            else
            {
                // Falls back to the enum's zero value.
                result.Value = new CameraClearFlags();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera CullingMask", "Gets the culling mask of a Camera.", UnityDocsFunction = "Camera-cullingMask")]
    internal sealed class CameraGetCullingMask : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("cullingMask", "The resulting culling mask from the Camera.")]
        private OutputPort<LayerMask> result = new OutputPort<LayerMask>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // The int mask is converted to LayerMask implicitly. Bit n set means layer n is
                // rendered: a mask of 1 renders only layer 0, and -1 renders every layer.
                result.Value = cam.cullingMask;
            }
            else
            {
                // A zero mask selects no layers.
                result.Value = new LayerMask();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera Depth", "Gets the depth of a Camera.", UnityDocsFunction = "Camera-depth")]
    internal sealed class CameraGetDepth : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("depth", "The resulting depth from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Depth orders rendering between cameras. Cameras with lower depth draw first, and
                // a 0 fallback is also a common real depth, so it carries no null signal.
                result.Value = cam.depth;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera FarClipPlane", "Gets the far clip plane of a Camera.", UnityDocsFunction = "Camera-farClipPlane")]
    internal sealed class CameraGetFarClipPlane : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("farClipPlane", "The resulting far clip plane from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // A world-space distance from the camera. The 0 fallback is easy to detect because
                // a working far plane lies beyond the near plane.
                result.Value = cam.farClipPlane;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera FieldOfView", "Gets the field of view of a Camera.", UnityDocsFunction = "Camera-fieldOfView")]
    internal sealed class CameraGetFieldOfView : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("fieldOfView", "The resulting field of view from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Read in degrees. It describes the vertical extent of a perspective view.
                result.Value = cam.fieldOfView;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera NearClipPlane", "Gets the near clip plane of a Camera.", UnityDocsFunction = "Camera-nearClipPlane")]
    internal sealed class CameraGetNearClipPlane : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("nearClipPlane", "The resulting near clip plane from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Like the far plane, this is a distance in world units from the camera position.
                result.Value = cam.nearClipPlane;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera Orthographic", "Returns if the camera is orthographic.", UnityDocsFunction = "Camera-orthographic")]
    internal sealed class CameraGetOrthographic : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("orthographic", "The resulting orthographic state from the Camera.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                result.Value = cam.orthographic;
            }
            else
            {
                // false is also the answer for any perspective camera, so this output cannot
                // reveal a missing camera.
                result.Value = false;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera OrthographicSize", "Returns the camera's half-size when in orthographic mode.", UnityDocsFunction = "Camera-orthographicSize")]
    internal sealed class CameraGetOrthographicSize : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("orthographicSize", "The resulting orthographic size from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // This is half the view height in world units. For example, a size of 5 shows 10
                // units from bottom to top.
                result.Value = cam.orthographicSize;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera PixelHeight", "Returns how tall the camera is in pixels.", UnityDocsFunction = "Camera-pixelHeight")]
    internal sealed class CameraGetPixelHeight : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("pixelHeight", "The resulting pixel height from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // pixelHeight is an int and is widened to float here. For example, 1080 becomes
                // 1080.0, with no loss at screen-sized values.
                result.Value = cam.pixelHeight;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera PixelRect", "Returns where on the screen the camera is rendered in pixel coordinates.", UnityDocsFunction = "Camera-pixelRect")]
    internal sealed class CameraGetPixelRect : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("pixelRect", "The resulting pixel rect from the Camera.")]
        private OutputPort<Rect> result = new OutputPort<Rect>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // This is the rect in pixels. The normalized rect from Get Camera Rect maps onto
                // it: (0, 0, 0.5, 1) on a 1920x1080 screen becomes (0, 0, 960, 1080).
                result.Value = cam.pixelRect;
            }
            else
            {
                result.Value = new Rect();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera PixelWidth", "Returns how wide the camera is in pixels.", UnityDocsFunction = "Camera-pixelWidth")]
    internal sealed class CameraGetPixelWidth : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("pixelWidth", "The resulting pixel width from the Camera.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Same int-to-float widening as the pixel height node.
                result.Value = cam.pixelWidth;
            }
            else
            {
                result.Value = 0f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera Rect", "Returns where on the screen the camera is rendered in normalized coordinates.", UnityDocsFunction = "Camera-rect")]
    internal sealed class CameraGetRect : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("rect", "The resulting rect from the Camera.")]
        private OutputPort<Rect> result = new OutputPort<Rect>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Uses normalized 0 to 1 screen coordinates, unlike the pixel rect node.
                result.Value = cam.rect;
            }
            else
            {
                result.Value = new Rect();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Get/Get Camera Velocity", "Get the world-space speed of the camera.", UnityDocsFunction = "Camera-velocity")]
    internal sealed class CameraGetVelocity : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();

        [ScriptPortAttribute("velocity", "The resulting velocity from the Camera.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // The velocity is derived by Unity from the camera's movement between frames. It
                // is not set through this node graph.
                result.Value = cam.velocity;
            }
            else
            {
                result.Value = new Vector3();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Set/Set Camera Aspect", "Sets the aspect ratio of a Camera.", UnityDocsFunction = "Camera-aspect")]
    internal sealed class CameraSetAspect : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        /// <summary>
        /// The port carries AllowOnlyPositive and defaults to 1, a square aspect, when nothing is
        /// connected.
        /// </summary>
        [AllowOnlyPositive()]
        [ScriptPortAttribute("aspect", "The aspect value to set for the Camera.")]
        private InputPort<float> aspect = new InputPort<float>(1f);

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // Writing aspect fixes the ratio so it stops following the screen size. The Reset
                // Aspect node reverses this.
                cam.aspect = aspect.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Camera/Set/Set Camera BackgroundColor", "Sets the background color of a Camera.", UnityDocsFunction = "Camera-backgroundColor")]
    internal sealed class CameraSetBackgroundColor : ScriptAction
    {
        [ScriptPortAttribute("camera", "The Camera.")]
        private InputPort<Camera> camera = new InputPort<Camera>();
        [ScriptPortAttribute("backgroundColor", "The background color value to set for the Camera.")]
        private InputPort<Color> backgroundColor = new InputPort<Color>(Color.black);

        protected override void OnExecuted()
        {
            Camera cam = camera.GetValue();
            if (cam != null)
            {
                // The colour is applied as given. Whether it is visible depends on the camera's
                // clear flags.
                cam.backgroundColor = backgroundColor.GetValue();
            }
            SetAsDone();
        }
    }
}
