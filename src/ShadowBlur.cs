/*
 * An image effect that blits each rendered frame through a material built lazily from a shader
 * found by name. It copies the frame unchanged when the material has no shader. Start disables the
 * component when image effects or the shader are unsupported, and OnDisable destroys the material
 * so the next access rebuilds it.
 */
using UnityEngine;

public class ShadowBlur : MonoBehaviour {  

    private Material curMaterial;

    public Shader shader;

    public Vector4 _BlurOffsets = new Vector4(4.0f ,4.0f, 0.0f, 0.0f);
    public Vector4 _MainTex_TexelSize = new Vector4(512.0f, 512.0f, 0f, 0f);
    public Material myMaterial  
    {  
      get  
      {   
        if (curMaterial == null)  
        {  
          // This overwrites the public shader field with the one found by name.
          shader = Shader.Find("Hidden/Huse");  
          curMaterial = new Material(shader);  
          curMaterial.shader.hideFlags = HideFlags.HideAndDontSave;  
          // HideAndDontSave keeps the runtime material out of the hierarchy and saved scenes, so
          // it must be destroyed explicitly, as OnDisable does.
          curMaterial.hideFlags = HideFlags.HideAndDontSave;  
        }  
         return curMaterial;  
     }  
    }


	// Use this for initialization
	void Start () {

      if (SystemInfo.supportsImageEffects == false)  
      {  
        enabled = false;  
        return;  
      }  

      if (myMaterial.shader != null && !myMaterial.shader.isSupported)  
      {  
        enabled = false;  
      }          
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture) {  
      if (myMaterial.shader != null)  
      {  
        Graphics.Blit(sourceTexture, destTexture, myMaterial);  
      }  
      else  
      {  
        Graphics.Blit(sourceTexture, destTexture);  
      }  
        
    }  


  void OnDisable()  
  {  
    if (curMaterial  != null)  
    {  
      DestroyImmediate(curMaterial);  
    }  
  }  
}
