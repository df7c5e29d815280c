/*
 * Spawns randomly chosen prefabs within range of this object, each randomly scaled, waiting 0.1 to
 * 1.1 seconds between spawns.
 */
using UnityEngine;
using System.Collections;

public class RandomInstantiate : MonoBehaviour
{
    public Transform[] prefabs;
    public int times = 20;
    public float range = 2f;
    public float minSize = 0.25f;
    public float maxSize = 1.5f;

	// Use this for initialization
	IEnumerator Start ()
	{
        int i = 0;
        while(true) {
            Transform t = Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform.position + Random.insideUnitSphere * range, Quaternion.identity) as Transform;
            t.localScale = t.localScale * Random.Range(minSize, maxSize);
            i++;
            // The check comes before the wait, so no delay follows the last spawn, and a times of
            // 1 or less still spawns one object.
            if(i >= times) {
                 break;
            }
            yield return new WaitForSeconds(Random.value + 0.1f);
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
