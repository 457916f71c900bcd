/*
 * Each frame, counts down invincibility, then, while GameCtrl reports a round in play, adds speed
 * times the frame time to a running total and adds one child People object for each whole unit.
 * GameCtrl ranks players by peopleList.Count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 玩家：一局进行中按速度聚人
    /// </summary>
    public class PlayerBase : MonoBehaviour
    {
        public string _name;
        public int SkinId;
        /// <summary>
        /// 名次，从 1 开始
        /// </summary>
        public int RankId;
        public List<GameObject> peopleList = new List<GameObject>();
        public int killCount;
        public bool isDie;
        /// <summary>
        /// 是否无敌
        /// </summary>
        public bool isWuDi;
        /// <summary>
        /// 每秒聚集的人数
        /// </summary>
        public float speed;

        float m_gather;
        float m_wuDiTime;

        /// <summary>
        /// 无敌 10 秒
        /// </summary>
        public void OpenWuDi()
        {
            isWuDi = true;
            // A repeated call resets the timer to 10 seconds rather than adding to it.
            m_wuDiTime = 10;
        }

        public void AddPeople(int n)
        {
            for (int i = 0; i < n; i++)
            {
                GameObject people = new GameObject("People");
                people.transform.SetParent(transform);
                peopleList.Add(people);
            }
        }

        void Update()
        {
            if (isWuDi)
            {
                m_wuDiTime -= Time.deltaTime;
                // This countdown runs before the isPlaying check, so it keeps running between
                // rounds.
                isWuDi = m_wuDiTime > 0;
            }
            if (!GameCtrl.Instance.isPlaying)
            {
                return;
            }
            m_gather += speed * Time.deltaTime;
            // Speed 1.5 with 1/30 s frames adds 0.05 a frame, so a person appears about every 20
            // frames, and the fraction left over carries on.
            if (m_gather >= 1)
            {
                AddPeople((int)m_gather);
                m_gather -= (int)m_gather;
            }
        }
    }
}
