using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 图片资源
    /// </summary>
    public class ResManager
    {
        /// <summary>
        /// Resources/Skin 下的皮肤图片：0-8 为皮肤，从 8 起也用作击杀提示
        /// </summary>
        public Sprite[] LoadSkinSprits()
        {
            return Resources.LoadAll<Sprite>("Skin");
        }

        /// <summary>
        /// Resources/Plant 下第 i 张植物图片（1 级为 0）
        /// </summary>
        public Sprite LoadPlantSprits(int i)
        {
            return Resources.Load<Sprite>("Plant/" + i);
        }
    }
}
