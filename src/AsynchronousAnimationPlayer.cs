/*
 * Plays an Animation clip from a coroutine and can drive it by real time, so the clip still moves
 * when Time.timeScale is zero. With useTimeScale false, the loop measures wall-clock time between
 * frames and writes the clip's normalizedTime itself. It yields once per frame until a non-looping
 * clip reaches its length, while a looping clip keeps the coroutine running. With useTimeScale
 * true it only starts the clip and the coroutine ends at once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static class AsynchronousAnimationPlayer
{
    public static IEnumerator Play (this Animation animation, string clipName, bool useTimeScale, bool loop)
    {
        if (!useTimeScale) {
            // Useful variable
            AnimationState _currState = animation [clipName];
            bool isPlaying = true;
            float _startTime = 0f;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;

            // Start to play anim
            if (loop) {
                _currState.wrapMode = WrapMode.Loop;
            } else {
                _currState.wrapMode = WrapMode.Once;
            }
            animation.Play (clipName); 
            // Seeds the frame timer so the first measured delta covers only the time since Play,
            // not the time since startup.
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;
                _progressTime += deltaTime;
                // Overrides the scaled-time clock; for example, 0.5 s elapsed on a 2 s clip gives
                // 0.5 / 2 = 0.25.
                _currState.normalizedTime = _progressTime / _currState.length;
				
                // Ifnormalizedtime is MORE than 1.0 (clip cycle completed!)
                if (_progressTime >= _currState.length) {
                    // and wrapMode is NOT Loop!
                    if (_currState.wrapMode != WrapMode.Loop) {
                        // Animation is OVER!
                        isPlaying = false;
                    } else {
                        // In loop mode, just reset the progressTime
                        _progressTime = 0f;
                    }
                }
                yield return new WaitForEndOfFrame ();
            }
            yield return null;
        } else {
            animation.Play (clipName); 
        }
    }
}
