/*
 * Base for camera image effects: Start disables the component without image-effect or
 * render-texture support, and CheckShaderAndCreateMaterial returns null for a missing or
 * unsupported shader, reuses a material already on that shader, or creates an unsaved one.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MyImageEffectBase : MonoBehaviour
{
  protected void Start()
  {
    if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
    {
      enabled = false;
    }
  }

  protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
  {
    if (shader == null || !shader.isSupported)
    {
      return null;
    }
    if (material != null && material.shader == shader)
    {
      return material;
    }
    material = new Material(shader);
    material.hideFlags = HideFlags.DontSave;
    return material;
  }
}
