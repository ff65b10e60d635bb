// Stand-in for UnityEngine.RectOffset: the padding of a layout group.
namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;

        public RectOffset() { }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        /// <summary>
        /// Unlike Unity, right and bottom lack properties here.
        /// </summary>
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }
}
