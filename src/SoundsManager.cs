/*
 * Central audio player with static entry points over five AudioSources added to its own object.
 * One source loops the background, and the others play general effects, coins with rising pitch,
 * the guide voice, and button and state cues. Start must run before any static call, because the
 * sources are only created there. A stored sound switch keeps the player's mute choice apart from
 * temporary muting, and background changes fade volume with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SoundsManager : Singleton<SoundsManager>
{
    public AudioClip WelcomViewSound;
    public AudioClip ClickStartButton;
    public AudioClip BackgroundAudioClip;

    public AudioClip CoinAudioClip;

    public List<AudioClip> JumpAudioClipList;
    public List<AudioClip> HitGroundAudioClipList;
    public List<AudioClip> JumpSideAudioClipList;
    public List<AudioClip> RollAudioClipList;

    public AudioClip DeathAudioClip;
    public AudioClip GetPropAudioClip;
    public AudioClip ResurrectionAudioClip;
    public AudioClip GameOverViewAudioClip;
    public AudioClip NormalClickAudioClip;
    public AudioClip ChangeClothAudioClip;

    public AudioClip AskAgeAudioClip;
    public List<AudioClip> AgeAudioClipList;

    static AudioSource BackgroundAudioSource;
    static AudioSource EffectSoundAudioSource;
    static AudioSource CoinSoundAudioSource;
    static AudioSource GuideSoundAudioSource;
    static AudioSource ButtonEffectAudioSource;

    void Start()
    {
        BackgroundAudioSource = gameObject.AddComponent<AudioSource>();
        EffectSoundAudioSource = gameObject.AddComponent<AudioSource>();
        CoinSoundAudioSource = gameObject.AddComponent<AudioSource>();
        GuideSoundAudioSource = gameObject.AddComponent<AudioSource>();
        ButtonEffectAudioSource = gameObject.AddComponent<AudioSource>();

        // A spatial blend of 0 makes every source play as 2D, unaffected by the listener's
        // position.
        BackgroundAudioSource.spatialBlend = 0;
        EffectSoundAudioSource.spatialBlend = 0;
        CoinSoundAudioSource.spatialBlend = 0;
        GuideSoundAudioSource.spatialBlend = 0;
        ButtonEffectAudioSource.spatialBlend = 0;

        // The background starts silent and looping, so each play call fades it up from zero.
        BackgroundAudioSource.volume = 0;

        BackgroundAudioSource.loop = true;
    }

    static float lastGetCoinTime;
    void Update()
    {
        // While the game is not running, frame time is added to the last coin timestamp, which
        // shortens the gap PlayGetCoin measures against Time.time.
        if (!Singleton<GameController>.Instance.IsGameRunning)
        {
            lastGetCoinTime += Time.deltaTime;
        }
    }

    public static void PlayWelcomViewSound()
    {
        // Replaces the background clip, restarts it and fades the volume to full over half a
        // second.
        BackgroundAudioSource.clip = Instance.WelcomViewSound;
        BackgroundAudioSource.Play();
        BackgroundAudioSource.DOFade(1, 0.5f);
    }

    public static void PlayClickStartButton()
    {
        EffectSoundAudioSource.PlayOneShot(Instance.ClickStartButton);
    }

    public static void PlayBackgroundSound()
    {
        BackgroundAudioSource.clip = Instance.BackgroundAudioClip;
        BackgroundAudioSource.Play();
        BackgroundAudioSource.DOFade(1, 0.5f);
    }

    public static void SetBackgroundSoundVolume(float volume)
    {
        // Tweens the volume to the given level over half a second rather than setting it at once.
        BackgroundAudioSource.DOFade(volume, 0.5f);
    }

    public static void StopBackgroundSound()
    {
        BackgroundAudioSource.DOFade(0, 0.5f);
    }

    public static void PlayGetCoin(float addDelta = 0.1f)
    {
        // Pitch climbs by addDelta per coin while coins arrive within a second of each other:
        // three coins 0.3 s apart start at 1, 1.1 and 1.2, and a longer gap resets it to 1.
        if (Time.time - lastGetCoinTime > 1)
        {
            CoinSoundAudioSource.pitch = 1;
        }

        CoinSoundAudioSource.PlayOneShot(Instance.CoinAudioClip);

        CoinSoundAudioSource.pitch += addDelta;

        lastGetCoinTime = Time.time;
    }

    public static void PlayJumpSound(int index)
    {
        // The index must lie within JumpAudioClipList.
        EffectSoundAudioSource.PlayOneShot(Instance.JumpAudioClipList[index]);
    }

    public static void PlayHitGroundSound()
    {
        // Random.Range with ints excludes the upper bound, so any clip may play; an empty list
        // makes the index access throw.
        EffectSoundAudioSource.PlayOneShot(Instance.HitGroundAudioClipList[UnityEngine.Random.Range(0, Instance.HitGroundAudioClipList.Count)]);
    }

    public static void PlayJumpSideSound()
    {
        EffectSoundAudioSource.PlayOneShot(Instance.JumpSideAudioClipList[UnityEngine.Random.Range(0, Instance.JumpSideAudioClipList.Count)]);
    }

    public static void PlayRollSound()
    {
        EffectSoundAudioSource.PlayOneShot(Instance.RollAudioClipList[UnityEngine.Random.Range(0, Instance.RollAudioClipList.Count)]);
    }

    public static void PlayDeathSound()
    {
        ButtonEffectAudioSource.PlayOneShot(Instance.DeathAudioClip);
    }

    public static void PlayGetPropSound()
    {
        EffectSoundAudioSource.PlayOneShot(Instance.GetPropAudioClip);
    }

    public static void PlayResurrectionSound()
    {
        ButtonEffectAudioSource.PlayOneShot(Instance.ResurrectionAudioClip);
    }

    public static void PlayGameOverViewSound()
    {
        ButtonEffectAudioSource.PlayOneShot(Instance.GameOverViewAudioClip);
    }

    public static void PlayNormalClickSound()
    {
        ButtonEffectAudioSource.PlayOneShot(Instance.NormalClickAudioClip);
    }

    public static void PlayChangeClothSound()
    {
        ButtonEffectAudioSource.PlayOneShot(Instance.ChangeClothAudioClip);
    }

    /// <summary>
    /// soundSwitch keeps the player's choice; OpenSound and CloseSound set it, while RestCloseSound
    /// and RestOpenSound leave it alone.
    /// </summary>
    private static bool soundSwitch = true;
    public static void OpenSound()
    {
        BackgroundAudioSource.enabled = true;
        EffectSoundAudioSource.enabled = true;
        CoinSoundAudioSource.enabled = true;
        GuideSoundAudioSource.enabled = true;
        ButtonEffectAudioSource.enabled = true;
        soundSwitch = true;
    }

    public static void CloseSound()
    {
        // The button source stays enabled here, unlike in RestCloseSound; the guide clip is
        // cleared, so PlayAgeSound will not treat an old clip as still current.
        BackgroundAudioSource.enabled = false;
        EffectSoundAudioSource.enabled = false;
        CoinSoundAudioSource.enabled = false;
        GuideSoundAudioSource.enabled = false;
        GuideSoundAudioSource.clip = null;
        soundSwitch = false;
    }

    public static void RestCloseSound()
    {
        BackgroundAudioSource.enabled = false;
        EffectSoundAudioSource.enabled = false;
        CoinSoundAudioSource.enabled = false;
        GuideSoundAudioSource.enabled = false;
        ButtonEffectAudioSource.enabled = false;
        GuideSoundAudioSource.clip = null;
    }

    public static void RestOpenSound()
    {
        // Restores all sources only if the player's switch is on; otherwise the temporary mute
        // stays.
        if (soundSwitch)
        {
            OpenSound();
        }
    }


    public static void PlayAskAgeSound()
    {
        GuideSoundAudioSource.clip = Instance.AskAgeAudioClip;
        GuideSoundAudioSource.Play();
    }

    public static void PlayAgeSound(int age)
    {
        // Takes the first clip whose name contains the age digits, so for age 1 a clip named with
        // 12 matches if it is listed before the one for 1.
        AudioClip clip = Instance.AgeAudioClipList.Find(x => x.name.Contains(age.ToString()));

        // If the same clip is still playing, it is left to finish rather than restarted.
        if (GuideSoundAudioSource.clip == clip && GuideSoundAudioSource.isPlaying)
        {
            return;
        }
        else
        {
            GuideSoundAudioSource.clip = clip;
            GuideSoundAudioSource.Play();
        }
    }
}
