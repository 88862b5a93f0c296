/*
 * Plays sounds on two AudioSources, one for UI and one for effects, choosing each clip by casting
 * an enum value to an index into the matching inspector array. The first instance to run Start
 * becomes Instance, and later ones destroy their GameObject.
 */
using UnityEngine;


public class SoundMgr : MonoBehaviour
{

    public static SoundMgr Instance;

    [Header("UI 오디오클립")]
    public AudioClip[] UI_audioclip;
    public enum eUI_SOUND
    {
        eUI_SOUND_BTN,
    }


    [Header("EFT 오디오클립")]
    public AudioClip[] EFT_audioclip;

    /// <summary>
    /// Members map by position to EFT_audioclip, so the array needs an entry at every index that is
    /// played.
    /// </summary>
    public enum eEFT_SOUND
    {
        eEFT_SOUND_BEEP,
        eEFT_SOUND_HIT_1,
        eEFT_SOUND_HIT_2,
        eEFT_SOUND_MISS_1,
        eEFT_SOUND_MISS_2,
        eEFT_SOUND_ZEROING_HIT,
        eEFT_SOUND_MOVE,
        eEFT_SOUND_READY,
        eEFT_SOUND_STANDBY,
        eEFT_SOUND_FLYDIED,
    }

    public AudioSource UI_Sound;
    public AudioSource Eft_Sound;

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;

            return;
        }
        else if (Instance != this)
            Destroy(this.gameObject);

    }

    /// <summary>
    /// Each call replaces the source's clip, so a new sound cuts off the sound already playing on
    /// that source.
    /// </summary>
    public void Play_UIsound(eUI_SOUND eSound= eUI_SOUND.eUI_SOUND_BTN)
    {
        UI_Sound.clip = UI_audioclip[(int)eSound];
        UI_Sound.mute = false;
        UI_Sound.loop = false;

        UI_Sound.Play();
    }
    public void Play_MoveSound()
    {
        UI_Sound.clip = UI_audioclip[1];
        UI_Sound.mute = false;
        UI_Sound.loop = false;

        UI_Sound.Play();
    }


    //-- Effective Sound
    public void Play_Eftsound(eEFT_SOUND eSound)
    {
        Eft_Sound.clip = EFT_audioclip[(int)eSound];
        Eft_Sound.mute = false;
        Eft_Sound.loop = false;

        Eft_Sound.Play();
    }

}
