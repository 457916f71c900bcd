/*
 * Runs one round. Info rebuilds six player objects from the save and stops the clock, StartGame
 * sets isPlaying, and each Update then counts AllTime down and re-ranks until it reaches zero and
 * opens PanelJieSuan in the Window layer. PlayerBase reads isPlaying, so players gather people
 * only while a round runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 一局游戏：6 个玩家（0 号为本地玩家）限时 60 秒聚人，按人数排名
    /// </summary>
    public class GameCtrl : MonoSingleton<GameCtrl>
    {
        public Camera UICamera;
        /// <summary>
        /// Paired with AllScriptList by index: entry i of both lists is the same player, and index
        /// 0 is the local PlayerCtrl.
        /// </summary>
        public List<GameObject> AllPlayerList = new List<GameObject>();
        public List<PlayerBase> AllScriptList = new List<PlayerBase>();
        public PlayerBase[] RankArray;
        /// <summary>
        /// 每个皮肤的颜色
        /// </summary>
        public Color[] colors = new Color[]
        {
            new Color(1, 1, 1), new Color(1, 0.3f, 0.3f), new Color(1, 0.6f, 0.2f),
            new Color(1, 0.9f, 0.2f), new Color(0.3f, 0.9f, 0.3f), new Color(0.2f, 0.8f, 1),
            new Color(0.3f, 0.4f, 1), new Color(0.7f, 0.4f, 1), new Color(1, 0.5f, 0.8f),
        };
        /// <summary>
        /// 按名次的金币奖励
        /// </summary>
        public int[] GoldCount = new int[] { 200, 100, 50, 30, 20, 10 };
        /// <summary>
        /// 剩余时间（秒）
        /// </summary>
        public float AllTime;
        /// <summary>
        /// 是否在一局中
        /// </summary>
        public bool isPlaying;

        /// <summary>
        /// Indexed by i - 1 for AI players 1 to 5, so it needs at least five entries.
        /// </summary>
        string[] m_aiNames = new string[] { "小明", "阿强", "大白", "小红", "老王" };

        protected override void Awake()
        {
            base.Awake();
            // The tag lets Camera.main find this camera. The UI camera gets no tag.
            new GameObject("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            UICamera = new GameObject("UICamera").AddComponent<Camera>();
        }

        /// <summary>
        /// 初始化关卡：重新创建 6 个玩家，人群为空，时间 60 秒
        /// </summary>
        public void Info()
        {
            foreach (GameObject player in AllPlayerList)
            {
                Destroy(player);
            }
            AllPlayerList.Clear();
            AllScriptList.Clear();
            GameData data = Singleton<DataManager>.Instance.data;
            for (int i = 0; i < 6; i++)
            {
                GameObject player = new GameObject("Player" + i);
                // Places players 3 units apart around x = 0: i = 0 gives -7.5 and i = 5 gives 7.5.
                player.transform.position = new Vector3((i - 2.5f) * 3, 0, 0);
                PlayerBase script;
                if (i == 0)
                {
                    script = player.AddComponent<PlayerCtrl>();
                    script._name = data.playerName;
                    script.SkinId = data.skinID;
                    script.speed = 1;
                }
                else
                {
                    script = player.AddComponent<AIPlayerCtrl>();
                    script._name = m_aiNames[i - 1];
                    // AI skins follow the player's skin cyclically, whether owned or not. With
                    // skinID 7 and nine colors, player 3 gets (7 + 3) % 9 = 1.
                    script.SkinId = (data.skinID + i) % colors.Length;
                    // Float Random.Range includes both ends, so AI speeds lie between 0.5 and 1.5
                    // people per second.
                    script.speed = Random.Range(0.5f, 1.5f);
                }
                AllPlayerList.Add(player);
                AllScriptList.Add(script);
            }
            AllTime = 60;
            isPlaying = false;
            __Rank();
        }

        /// <summary>
        /// 开始一局
        /// </summary>
        public void StartGame()
        {
            isPlaying = true;
        }

        void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            AllTime -= Time.deltaTime;
            __Rank();
            // AllTime is clamped to 0 and isPlaying is cleared before the panel opens, so this
            // branch runs once per round.
            if (AllTime <= 0)
            {
                AllTime = 0;
                isPlaying = false;
                UIManager.Instance.ShowPanel<PanelJieSuan>(panelLevel.Window);
            }
        }

        /// <summary>
        /// 按人数排名，人数相同时保持原顺序
        /// </summary>
        void __Rank()
        {
            // OrderByDescending is a stable sort, so players with equal counts keep their list
            // order and the lower index ranks higher.
            RankArray = AllScriptList.OrderByDescending(p => p.peopleList.Count).ToArray();
            for (int i = 0; i < RankArray.Length; i++)
            {
                RankArray[i].RankId = i + 1;
            }
        }
    }
}
