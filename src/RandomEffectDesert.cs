/*
 * Shows a particle effect at random intervals. It moves the effect from one random local position
 * to another over six seconds, then draws the wait before the next one.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Common;
using System;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;

public class RandomEffectDesert : MonoBehaviour
{
    public ParticleSystem effect;
    public int minInterval = 5, maxInterval = 10;
    public bool showingEffect;

    private Randomizer timeRandom;
    private float lastTime;

    public void Awake()
    {
        lastTime = Time.time;
        // Draws the first wait, which Update reads back through getLastBlock instead of drawing a
        // new one every frame.
        timeRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(minInterval, maxInterval, false);
        timeRandom.getRandom();
    }

    public void Update()
    {
        if (showingEffect)
            return;
        // Fires once the drawn number of seconds has passed since lastTime.
        if(Time.time > lastTime + timeRandom.randomRule.getLastBlock())
        {
            //do random effect
            Debug.Log("Show effect!");
            effect.gameObject.SetActive(true);
            // Start and end points are random within fixed local bounds at depth 10.
            effect.transform.localPosition = new Vector3(UnityEngine.Random.Range(-9.16f, 7), UnityEngine.Random.Range(-4.13f, 3.02f), 10);
            effect.transform.DOLocalMove(new Vector3(UnityEngine.Random.Range(-9.16f, 7), UnityEngine.Random.Range(-4.13f, 3.02f), 10), 6).SetEase(Ease.Linear).OnComplete(effectComplete);
            effect.Play();
            showingEffect = true;
        }
    }

    private void effectComplete()
    {
        timeRandom.getRandom();
        // The next wait is timed from the end of the effect, not from its start.
        lastTime = Time.time;
        showingEffect = false;
    }
}
