/*
 * Plays random character animations one after another. Start sets each clip to play once and
 * records its name. Whenever nothing is playing, Update plays idle_base, or with 1-in-4 odds a
 * random recorded clip, stopping all others.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PRIREREN;

public class HeroAnimator : MonoBehaviour {
  private const float _BLENDING_STARTER_TIME_BEFORE_END = .15f;

  private List<string> _availableAnimations = new List<string>();

  private void Start() {
    foreach (AnimationState animState in animation) {
      animState.wrapMode = WrapMode.Once;
      _availableAnimations.Add(animState.name);
    }
  }

  private string getNewAnimation() {
    string anim = "idle_base";
    // Next(4) < 1 holds for 1 of 4 values; the random pick may itself be idle_base.
    if (RandomGenerator.Instance.Next(4) < 1) {
      anim = _availableAnimations[RandomGenerator.Instance.Next(_availableAnimations.Count)];
    }
    return anim;
  }

  private void Update() {
    if (!animation.isPlaying) {
      animation.Play(getNewAnimation(), PlayMode.StopAll);
    }
  }
}
