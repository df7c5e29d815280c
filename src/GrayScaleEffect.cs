/*
 * At startup, renders the main camera once into a 256×256 render texture, copies it into a
 * readable texture, turns each pixel gray while keeping its alpha, and puts the result on this
 * object's material.
 */
using UnityEngine;

public class GrayScaleEffect : MonoBehaviour {
	static int width = 256;
	static int height = 256;
	// Use this for initialization
	void Start () {
    	Texture2D tex = new Texture2D(width, height,TextureFormat.RGB24, false);
     	Camera camera = Camera.mainCamera;
		RenderTexture currentRT = new RenderTexture (width, height,24);
	    camera.targetTexture = currentRT;
	    camera.Render ();
	       
	    RenderTexture.active=currentRT;
	    tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	    //readPixels()の読み込み処理はアクティブでないと適応されない
	    camera.targetTexture = null;
	    RenderTexture.active = null;
	    Destroy(currentRT);
	    MakeGrayScale(tex);
		renderer.material.mainTexture=tex;
	}
	
	public static void MakeGrayScale(Texture2D Tex){
		Color[] colorbuf = Tex.GetPixels();
		for( int i=0; i<colorbuf.Length; i++ )
		{
			float g = colorbuf[i].grayscale;	//Unityがだしてくれるgrayscale値。スクエア
			colorbuf[i] = new Color(g,g,g,colorbuf[i].a);
		}
		Tex.SetPixels( colorbuf );
		Tex.Apply();
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
