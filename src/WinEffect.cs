/*
 * Spawns copies of effect prefabs while StartPlay is set, about ItemperSecond per second plus
 * random extras. Each copy is moved along negative z and destroyed after a time based on its
 * speed.
 */
using UnityEngine;
using System.Collections;

public class WinEffect : MonoBehaviour {

    float timeTrigger;
    float AddTrigger;

    public GameObject[] effectitem = new GameObject[2];
    public float BasicSpeed = 2;
    public float RandomSpeed = 2;
    public int ItemperSecond = 20;
    public float RandomAddPercent = 0.5f;

    public static bool StartPlay = true;
    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.time >= 1.0f / ItemperSecond + timeTrigger && StartPlay)
        {
            timeTrigger = Time.time;
            StartCoroutine(copypic());
            // Each tick adds 0 to RandomAddPercent to a running sum, and each whole unit spawns
            // one extra copy.
            AddTrigger += Random.Range(0.0f, RandomAddPercent);

            while (AddTrigger >= 1)
            {
                AddTrigger--;
                StartCoroutine(copypic());
            }
        }

	}

    public IEnumerator copypic()
    {
        // Integer Range excludes the maximum, so indices run from 1 to Length - 1; element 0
        // supplies only the rotation.
        int itemnum = Random.Range(1,effectitem.Length);
        GameObject temp = (GameObject)Instantiate(effectitem[itemnum], getrandomPos(), effectitem[0].transform.rotation);
        temp.transform.parent = gameObject.transform;
        temp.transform.localScale *= Random.Range(1.0f,2.0f);

        float speed = BasicSpeed + Random.Range(0, RandomSpeed);
        iTween.MoveAdd(temp, Vector3.forward * -19, 19 / speed);

        yield return new WaitForSeconds(7 / speed);
        Destroy(temp);
    }

    private Vector3 getrandomPos()
    {
        return new Vector3(Random.Range(-4.7f, 4.3f), 4, -4.8f);
    }

}
