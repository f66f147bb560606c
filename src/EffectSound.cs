/*
 * Plays sound effects through an array of AudioSources when Common.isSound is on. The score and
 * element clips take the first idle source, while the crash clip goes to the first source.
 */
using UnityEngine;

public class EffectSound : MonoBehaviour {
	public AudioSource[] source;
    public AudioClip addScore;
    public AudioClip crash;
    public AudioClip[] effectElement;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void AddCoins()
    {
        if (Common.isSound)
        {
            // Only the first idle source plays the score clip; if all are busy, nothing plays.
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i].isPlaying == false)
                {
                    source[i].clip = addScore;
                    source[i].Play();
                    break;
                }
            }
		}
	}
    /// <summary>
    /// Plays a random clip from effectElement on the first idle source.
    /// </summary>
    public void BGMEffect()
    {
        if (Common.isSound)
        {
            for (int i = 0; i < source.Length; i++)
            {
                if (!source[i].isPlaying)
                {
                    source[i].clip = effectElement[Random.Range(0, effectElement.Length)];
                    source[i].Play();
                    break;
                }
            }
        }
    }

	/// <summary>
	/// The loop stops after its first pass, so the crash clip restarts source 0 even if it is busy;
	/// an empty array plays nothing.
	/// </summary>
	public void CrashSound(){
        if (Common.isSound)
        {
            for (int i = 0; i < source.Length; i++)
            {
                source[i].clip = crash;
                source[i].Play();
                break;
            }
        }
	}
}
