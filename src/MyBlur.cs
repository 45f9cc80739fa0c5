/*
 * Renders the camera image through two passes of a shader via a downsampled temporary texture, or
 * copies it unchanged when no usable material exists.
 */
using UnityEngine;

public class MyBlur : MyImageEffectBase
{
  public Shader blurShader;

  private Material mBlurMaterial;
  private RenderTexture mBuffer;

  [Range(1, 8)]
  public int downSample = 2;

  public Material material
  {
    get
    {
      mBlurMaterial = CheckShaderAndCreateMaterial(blurShader, mBlurMaterial);
      return mBlurMaterial;
    }
  }

  void OnRenderImage(RenderTexture src, RenderTexture dest)
  {
    if (material != null)
    {
      // With downSample 2 a 1920×1080 source uses a 960×540 buffer: pass 0 draws into it and pass
      // 1 draws it back to full size.
      mBuffer = RenderTexture.GetTemporary(src.width / downSample, src.height / downSample, 0);
      mBuffer.filterMode = FilterMode.Bilinear;
      Graphics.Blit(src, mBuffer, material, 0);
      Graphics.Blit(mBuffer, dest, material, 1);
      RenderTexture.ReleaseTemporary(mBuffer);
    }
    else
    {
      Graphics.Blit(src, dest);
    }
  }

  void OnDisable()
  {
    if (mBlurMaterial != null)
    {
      // The getter makes a new material on the next use.
      DestroyImmediate(mBlurMaterial);
    }
  }
}
