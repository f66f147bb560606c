using UnityEngine;

/// <summary>
/// Background music of the home page and pickers, on the main camera's child "BGM" with an
/// AudioSource.
/// </summary>
public class BGM : MonoBehaviour
{
    public enum BGMType { HomePage, Scene, Moto }

    public AudioClip homePageClip;
    public AudioClip sceneClip;
    public AudioClip motoClip;

    /// <summary>Loops the type's clip while sound is on; a clip already playing goes on.</summary>
    public void PlayBGM(BGMType type)
    {
        if (!Common.isSound)
        {
            return;
        }
        AudioClip clip = type == BGMType.HomePage ? homePageClip : type == BGMType.Scene ? sceneClip : motoClip;
        AudioSource source = GetComponent<AudioSource>();
        if (source.clip == clip && source.isPlaying)
        {
            return;
        }
        source.clip = clip;
        source.loop = true;
        source.Play();
    }

    public void StopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }
}
