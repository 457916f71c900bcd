/*
 * Plain save model that DataManager serializes to GameData.json. The initializers are a new save's
 * values, and fields absent from an existing file keep them.
 */
namespace ixreVel
{
    /// <summary>
    /// 存档数据（GameData.json）
    /// </summary>
    public class GameData
    {
        public int golds = 0;
        public string playerName = "玩家";
        public string coinsCount = "0";
        public int currentCanBuyCarLv = 1;
        public int currentPlayerLV = 1;
        public int PlayerLV = 1;
        /// <summary>
        /// 皮肤进度，100 为已拥有；2、4、6、8 由 PanelGetSkin 解锁
        /// </summary>
        public int[] SkinList = new int[] { 100, 100, 0, 100, 0, 100, 0, 100, 0 };
        /// <summary>
        /// An index into both SkinList and GameCtrl.colors.
        /// </summary>
        public int skinID = 0;
        public int currentLV = 1;
        public int yinYueValue = 1;
        public int yinXiaoValue = 1;
        public bool isNewPlayer = true;
    }
}
