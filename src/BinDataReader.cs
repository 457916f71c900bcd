/*
 * Loads two CSV tables from Resources into per-level lists once, when the reader is constructed,
 * and looks rows up by level starting at 1. Columns are read by position: a plant row needs name,
 * attack interval, attack value and basic coins, and an exp row needs a coin reward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ixreVel
{
    public class PlantConfigData
    {
        public string Name;
        public float AttackInterval;
        public int AttackValue;
        public ulong BasicCoins;
    }

    public class ExpConfigData
    {
        public ulong CoinReward;
    }

    /// <summary>
    /// 配置表：Resources/Config 下的 CSV，首行为表头，之后每行一级（从 1 级开始）
    /// </summary>
    public class BinDataReader
    {
        List<PlantConfigData> m_plants = new List<PlantConfigData>();
        List<ExpConfigData> m_exps = new List<ExpConfigData>();

        public BinDataReader()
        {
            foreach (string[] row in __ReadRows("Config/PlantConfig"))
            {
                // Only the float uses the invariant culture, so "0.5" parses the same in any
                // locale. A short or non-numeric row throws here and aborts construction.
                m_plants.Add(new PlantConfigData
                {
                    Name = row[0],
                    AttackInterval = float.Parse(row[1], CultureInfo.InvariantCulture),
                    AttackValue = int.Parse(row[2]),
                    BasicCoins = ulong.Parse(row[3]),
                });
            }
            foreach (string[] row in __ReadRows("Config/ExpConfig"))
            {
                m_exps.Add(new ExpConfigData { CoinReward = ulong.Parse(row[0]) });
            }
        }

        public PlantConfigData GetPlantConfigData(int lv)
        {
            // Level 1 maps to index 0. Level 0, or a level past the last row, throws
            // ArgumentOutOfRangeException.
            return m_plants[lv - 1];
        }

        public ExpConfigData GetExpConfigData(int lv)
        {
            return m_exps[lv - 1];
        }

        IEnumerable<string[]> __ReadRows(string path)
        {
            // Trimming removes a trailing '\r' from CRLF files, and blank lines are dropped before
            // the header is skipped. A missing asset makes Resources.Load return null, so this
            // line throws.
            string[] lines = Resources.Load<TextAsset>(path).text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            for (int i = 1; i < lines.Length; i++)
            {
                yield return lines[i].Split(',');
            }
        }
    }
}
