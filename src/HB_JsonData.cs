/*
 * Plain save model for HB_Data.json. A new file starts with isNewUser true and every other field
 * at zero or false.
 */
namespace ixreVel
{
    /// <summary>
    /// 红包数据（HB_Data.json）
    /// </summary>
    public class HB_JsonData
    {
        public int closePageCount;
        public bool isNewUser = true;
        public float TotleRedMoney;
        public int currentMoneyIndex;
        public bool isCompleteFirstGuide;
        public bool isCompleteSecondGuide;
        public int vedioCount;
    }
}
