/*
 * Handles audio and delayed calls on one component. Awake adds a music AudioSource and an effects
 * AudioSource, muted according to the save. Update counts each DelayCall down in game time and,
 * when its time runs out, removes it and then invokes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixreVel
{
    public delegate void strDelay();

    /// <summary>
    /// 音频与延时调用
    /// </summary>
    public class ToolsManager : MonoSingleton<ToolsManager>
    {
        AudioSource m_bgAudio;
        AudioSource m_audio;
        List<KeyValuePair<strDelay, float>> m_delays = new List<KeyValuePair<strDelay, float>>();

        protected override void Awake()
        {
            base.Awake();
            GameData data = Singleton<DataManager>.Instance.data;
            m_bgAudio = gameObject.AddComponent<AudioSource>();
            m_bgAudio.clip = Resources.Load<AudioClip>("Audio/bg");
            // Any value other than 1 mutes, and the Switch methods change only the AudioSource,
            // not the save.
            m_bgAudio.mute = data.yinYueValue != 1;
            m_audio = gameObject.AddComponent<AudioSource>();
            m_audio.mute = data.yinXiaoValue != 1;
        }

        /// <summary>
        /// 播放音效 0-8
        /// </summary>
        public void PlayAudio(int index = 0)
        {
            // Loads Resources/Audio/index on every call.
            m_audio.PlayOneShot(Resources.Load<AudioClip>("Audio/" + index));
        }

        public void PlayBgAudio()
        {
            m_bgAudio.Play();
        }

        public void SwitchBgAudio(bool on)
        {
            m_bgAudio.mute = !on;
        }

        public void SwitchAudio(bool on)
        {
            m_audio.mute = !on;
        }

        /// <summary>
        /// 延时调用（游戏时间）
        /// </summary>
        public void DelayCall(float seconds, strDelay call)
        {
            m_delays.Add(new KeyValuePair<strDelay, float>(call, seconds));
        }

        public void RemoveAllDelay(strDelay call)
        {
            // Delegates compare by target and method, so a fresh lambda never matches one queued
            // earlier.
            m_delays.RemoveAll(d => d.Key == call);
        }

        void Update()
        {
            // Iterating backwards keeps lower indexes valid after RemoveAt. An entry queued by a
            // callback lands past i, so it first counts down on the next frame.
            for (int i = m_delays.Count - 1; i >= 0; i--)
            {
                strDelay call = m_delays[i].Key;
                float left = m_delays[i].Value - Time.deltaTime;
                if (left > 0)
                {
                    m_delays[i] = new KeyValuePair<strDelay, float>(call, left);
                    continue;
                }
                // Removed before the call, so a callback that queues itself again keeps the new
                // entry.
                m_delays.RemoveAt(i);
                call();
            }
        }
    }
}
