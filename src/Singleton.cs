/*
 * Keeps one T per type for the program's life. m_instance is set only after new T() returns, so a
 * constructor that reads its own Instance would recurse.
 */
namespace ixreVel
{
    /// <summary>
    /// 普通单例：第一次使用时创建
    /// </summary>
    public class Singleton<T> where T : new()
    {
        static T m_instance;

        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new T();
                }
                return m_instance;
            }
        }
    }
}
