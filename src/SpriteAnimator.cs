/*
 * Cycles a SpriteRenderer through the sp array, with timing driven by Invoke. Play advances one
 * frame per call, waiting delayBetweenSprites between frames and delayToRepeat between passes. A
 * negative enableOnStart only shows the first sprite. PlayAnimation1 restarts playback with
 * settings parsed from a '#'-separated string.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {
    public int timeToPlay;
    public float delayBetweenSprites;
    public float delayToRepeat;
    public bool loop;
    public float enableOnStart;

    int spriteIndex;
    public Sprite[] sp;
    /// <summary>
    /// Passes still to play; a timeToPlay of 0 makes the animation repeat forever.
    /// </summary>
    int hTimeToPlay;
	// Use this for initialization
	void Start () {
        GetComponent<SpriteRenderer>().sprite = null;
        spriteIndex = -1;
        hTimeToPlay = timeToPlay;

        if (enableOnStart >= 0)
            Invoke("Play", enableOnStart);
        else
            GetComponent<SpriteRenderer>().sprite = sp[0];
	}

    void PlayAnimation1(string ss)
    {
        CancelInvoke("Play");

        // Field 0 is ignored. Example: "x#3#0.1#1" plays three passes at 0.1 s per frame, with 1 s
        // between passes.
        string[] k = ss.Split('#');

        spriteIndex = -1;
        timeToPlay = int.Parse(k[1]);
        hTimeToPlay = timeToPlay;
        delayBetweenSprites = float.Parse(k[2]);
        delayToRepeat = float.Parse(k[3]);

        Play();
    }

    void Play()
    {
        spriteIndex += 1;
        if (spriteIndex < sp.Length)
        {
            GetComponent<SpriteRenderer>().sprite = sp[spriteIndex];
            Invoke("Play", delayBetweenSprites);
        }
        else
        {
            spriteIndex = -1;
            hTimeToPlay -= 1;
            // Example: with timeToPlay 2, the first pass leaves hTimeToPlay at 1 and repeats; the
            // second leaves 0 and stops.
            if (hTimeToPlay > 0 || timeToPlay == 0)
            {
                Invoke("Play", delayToRepeat);
            }
        }

    }

    void GetAnimationSprites(Sprite[] sp1)
    {
        sp = new Sprite[sp1.Length];
        sp1.CopyTo(sp, 0);
        
    }

    void DisableAnimation()
    {
        GetComponent<SpriteRenderer>().sprite = sp[0];
        CancelInvoke("Play");
    }
}
