using UnityEngine;

public class FlipCamera : MonoBehaviour
{
  Camera cam = null;
  Matrix4x4 mat = new Matrix4x4();
  bool isEnabled = false;

  void Awake()
  {
    cam = GetComponent<Camera>();
    // Negates x to mirror the image horizontally.
    mat = Matrix4x4.Scale(new Vector3(-1, 1, 1));
  }

  // Use OnPreCull to manually change projection matrix just before camera start culling scene.
  void OnPreCull()
  {
    if (isEnabled)
    {
      // Resets first so the mirror is applied once per frame instead of building up across frames.
      cam.ResetWorldToCameraMatrix();
      cam.ResetProjectionMatrix();
      cam.projectionMatrix = cam.projectionMatrix * mat; // Scale projection matrix with a mirrored matrix
    }
  }

  void OnPreRender()
  {
    if (isEnabled)
    {
      // Mirroring flips triangle winding, so backface culling is reversed while this camera
      // renders.
      GL.SetRevertBackfacing(true);
    }
  }

  void OnPostRender()
  {
    if (isEnabled)
    {
      GL.SetRevertBackfacing(false);
    }
  }

  public void Enable(bool flag)
  {
    // Turning off restores the normal matrices right away, before the next cull.
    if (!flag)
    {
      cam.ResetWorldToCameraMatrix();
      cam.ResetProjectionMatrix();
    }
    isEnabled = flag;
  }
}
