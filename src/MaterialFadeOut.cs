/*
 * Fades a mesh by setting every vertex color each frame to originColor's RGB with an alpha read
 * from curve at elapsed time times speed.
 */
using UnityEngine;

public class MaterialFadeOut : MonoBehaviour
{
    public Color originColor;
    public AnimationCurve curve;
    public float prevTime;
    float speed = 1.6f;

	// Use this for initialization
	void Start ()
	{
        prevTime = Time.time;
        // Random.value is 0 to 1, so speed ends up between 1.4 and 1.9 per instance.
        speed += Random.value * 0.5f - 0.2f;
	}
	
	// Update is called once per frame
	void Update ()
	{
        float alpha = curve.Evaluate((Time.time - prevTime) * speed);
        Color col = new Color(originColor.r, originColor.g, originColor.b, alpha);
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];
        for(int i = 0; i < vertices.Length; i++) {
            colors[i] = col;
        }
        mesh.colors = colors;
	}
}
