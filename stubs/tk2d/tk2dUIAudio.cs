// Stand-in for 2D Toolkit's UI audio: tk2dUIAudioManager (one per scene, with the AudioSource that
// UI sounds play through) and tk2dUISoundItem (a button's sounds; there are no clips here).
using UnityEngine;

public class tk2dUIAudioManager : MonoBehaviour
{
    static tk2dUIAudioManager instance;
    public static tk2dUIAudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(tk2dUIAudioManager)) as tk2dUIAudioManager;
                if (instance == null)
                    instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
            }
            instance.Setup();
            return instance;
        }
    }

    AudioSource audioSrc;

    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this) { Destroy(this); return; }
        Setup();
    }

    void Setup()
    {
        if (audioSrc == null) audioSrc = GetComponent<AudioSource>();
        if (audioSrc == null) audioSrc = gameObject.AddComponent<AudioSource>();
    }
}

public class tk2dUISoundItem : MonoBehaviour
{
}
