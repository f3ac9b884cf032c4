/*
 * Loops one of three clips, chosen by the PlayBGM_ methods, on a single AudioSource, and reads
 * GameControll.getBGMVolume() again every frame so a settings change is heard at once.
 */
using UnityEngine;

/// <summary>
/// Plays the looping background music; the volume follows the BGM setting every frame.
/// </summary>
public class BGMControll : MonoBehaviour
{
    [SerializeField] AudioSource BGMSource;
    [SerializeField] AudioClip BGM_Main;
    [SerializeField] AudioClip BGM_MENU;
    [SerializeField] AudioClip BGM_Niwasaki;

    void Update()
    {
        BGMSource.volume = GameControll.getBGMVolume();
    }

    public void PlayBGM_Main()
    {
        PlayBGM(BGM_Main);
    }

    public void PlayBGM_MENU()
    {
        PlayBGM(BGM_MENU);
    }

    public void PlayBGM_Niwasaki()
    {
        PlayBGM(BGM_Niwasaki);
    }

    //再生中の曲なら何もしない
    private void PlayBGM(AudioClip clip)
    {
        // A source that holds the same clip but has stopped is started again from the beginning.
        if (BGMSource.clip == clip && BGMSource.isPlaying)
        {
            return;
        }
        BGMSource.clip = clip;
        BGMSource.loop = true;
        BGMSource.volume = GameControll.getBGMVolume();
        BGMSource.Play();
    }
}
