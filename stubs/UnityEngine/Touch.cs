// Stand-in for Unity: Touch, one finger on the screen; the host makes them to feed Input.touches.
namespace UnityEngine
{
    public struct Touch
    {
        private readonly int m_fingerId;
        private readonly Vector2 m_position;
        private readonly TouchPhase m_phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            m_fingerId = fingerId;
            m_position = position;
            m_phase = phase;
        }

        public int fingerId { get { return m_fingerId; } }

        /// <summary>Screen pixels, with (0, 0) at the bottom left.</summary>
        public Vector2 position { get { return m_position; } }

        public TouchPhase phase { get { return m_phase; } }
    }
}
