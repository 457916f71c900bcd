/*
 * Holds the red envelope save, loaded from HB_Data.json on first access, and writes it back
 * through DataManager's static helpers.
 */
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 红包存档：persistentDataPath/HB_Data.json
    /// </summary>
    public class HB_DataManager : Singleton<HB_DataManager>
    {
        public HB_JsonData data = DataManager.LoadByJson<HB_JsonData>("HB_Data.json");

        public void SaveByJson()
        {
            DataManager.SaveByJson("HB_Data.json", data);
        }

        /// <summary>
        /// 看完一次激励视频
        /// </summary>
        public void UpdateVedioData()
        {
            data.vedioCount++;
            SaveByJson();
        }

        /// <summary>
        /// 随机红包金额 1-5
        /// </summary>
        public float GetRedEnvelopeAmount()
        {
            // Float Random.Range includes both 1 and 5.
            return Random.Range(1f, 5f);
        }
    }
}
