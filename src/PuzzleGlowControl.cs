/*
 * Shows the shared puzzle glow at a given position for two seconds; only the most recent call,
 * matched by its start time, moves it away and hides it again.
 */
using UnityEngine;
using System.Collections;

public class PuzzleGlowControl : MonoBehaviour {


    float GlowTime = 2.0f;
    
    static float GlowTimestart = 0;

    public IEnumerator StartGlow(Vector3 pos)
    {
        float start = GlowTimestart = Time.time;
        MapData.PuzzleGlow.active = true;
        MapData.PuzzleGlow.transform.position = pos;
        yield return new WaitForSeconds(GlowTime);
        
        if(start == GlowTimestart)
        {
            MapData.PuzzleGlow.transform.position = Vector3.one * -10;
            MapData.PuzzleGlow.active = false;
        }
    }
}
