/*
 * Drives the player's visual effects and the timed magnet and shield power-ups. Show methods start
 * an effect and record its start time and duration, and Update ends an expired power-up through
 * its Hide method, which plays the end effect. The WithoutEffect variants switch a power-up off
 * silently, and for the shield they skip the end callback.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerEffect : MonoBehaviour
{
    public ParticleSystem GetCoinEffect;
    public GameObject Magnet;
    public ParticleSystem MagnetEffect;
    public ParticleSystem MagnetEndEffect;
    public GameObject MagnetTrigger;
    public ParticleSystem ShieldEffect;
    public ParticleSystem ShieldEndEffect;
    public GameObject ShieldTrigger;
    /// <summary>
    /// Set by ShowShield and invoked by HideShield each time the shield ends with its effect,
    /// including after a hit.
    /// </summary>
    private Action shieldEndCallback;
    public ParticleSystem DizzyEffect;
    public ParticleSystem RollEffect;
    public ParticleSystem HitGroundEffect;
    public ParticleSystem MoveSideEffect;

    private float magnetStartTime = 0;
    private float magnetTotalTime = 0;
    private bool isShowMagnet = false;

    private float shieldStartTime = 0;
    private float shieldTotalTime = 0;
    private bool isShowShield = false;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (Singleton<GameController>.Instance.IsGameRunning)
        {
            if (isShowMagnet)
            {
                // Compares elapsed time with the duration; for example, a 10 second magnet started
                // at time 5 hides on the first frame at or after 15.
                if (Time.time - magnetStartTime >= magnetTotalTime)
                {
                    HideMagnet();
                }
            }

            if (isShowShield)
            {
                if (Time.time - shieldStartTime >= shieldTotalTime)
                {
                    HideShield();
                }
            }
        }
        else
        {
            // While the game is not running, the start times move forward each frame so that time
            // does not count; the same magnet paused for 3 seconds hides at 18 instead.
            magnetStartTime += Time.deltaTime;
            shieldStartTime += Time.deltaTime;
        }
    }

    public void ShowGetCoin()
    {
        if (!GetCoinEffect.gameObject.activeSelf)
        {
            GetCoinEffect.gameObject.SetActive(true);
        }
        GetCoinEffect.Play();
    }

    public void ShowMagnet(float time)
    {
        Magnet.SetActive(true);
        MagnetEffect.gameObject.SetActive(true);
        MagnetEffect.Play();
        MagnetEndEffect.gameObject.SetActive(false);
        // PropsCoin begins flying to the player when a collider tagged MagnetTrigger enters its
        // hit trigger, and this object stays active only for the magnet's duration.
        MagnetTrigger.SetActive(true);

        magnetStartTime = Time.time;
        magnetTotalTime = time;
        isShowMagnet = true;
    }
    public void HideMagnet()
    {
        isShowMagnet = false;
        Magnet.SetActive(false);
        MagnetEffect.gameObject.SetActive(false);
        MagnetEndEffect.gameObject.SetActive(true);
        MagnetEndEffect.Play();
        MagnetTrigger.SetActive(false);
    }

    public void HideMagnetWithoutEffect()
    {
        isShowMagnet = false;
        Magnet.SetActive(false);
        MagnetEffect.gameObject.SetActive(false);
        MagnetTrigger.SetActive(false);
    }
    
    public void ShowShield(float time, Action callback)
    {
        ShieldEffect.gameObject.SetActive(true);
        ShieldEffect.Play();
        ShieldEndEffect.gameObject.SetActive(false);

        // A later ShowShield replaces the earlier callback, so only the latest one runs.
        shieldEndCallback = callback;

        shieldStartTime = Time.time;
        shieldTotalTime = time;
        isShowShield = true;
    }
    public void ShieldHit()
    {
        // The coroutine keeps the shield trigger active for 0.1 seconds so touching obstacles can
        // react, since the obstacles here deactivate on a collider tagged ShieldTrigger.
        // HideShield then ends the shield at once and runs the end callback.
        StartCoroutine(TriggerShield());
        HideShield();
    }
    private IEnumerator TriggerShield()
    {
        ShieldTrigger.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        ShieldTrigger.SetActive(false);
    }
    public void HideShield()
    {
        isShowShield = false;
        ShieldEffect.gameObject.SetActive(false);
        ShieldEndEffect.gameObject.SetActive(true);
        ShieldEndEffect.Play();

        if (shieldEndCallback != null)
        {
            shieldEndCallback();
        }
    }
    public void HideShieldWithoutEffect()
    {
        isShowShield = false;
        ShieldEffect.gameObject.SetActive(false);
    }

    public void ShowRollEffect()
    {
        if (!RollEffect.gameObject.activeSelf)
        {
            RollEffect.gameObject.SetActive(true);
        }
    }
    public void HideRollEffect()
    {
        if (RollEffect.gameObject.activeSelf)
        {
            RollEffect.gameObject.SetActive(false);
        }
    }

    public void ShowHitGroundEffect()
    {
        HitGroundEffect.gameObject.SetActive(true);
        HitGroundEffect.Play();
    }

    public void ShowMoveSideEffect()
    {
        if (!MoveSideEffect.gameObject.activeSelf)
        {
            MoveSideEffect.gameObject.SetActive(true);
        }
    }
    public void HideMoveSideEffect()
    {
        if (MoveSideEffect.gameObject.activeSelf)
        {
            MoveSideEffect.gameObject.SetActive(false);
        }
    }
}
