/*
 * Each wrapper owns a shared pointer to a native slider or line that the chart allocated for
 * it, and frees it when disposed.
 */
namespace Wrappers
{
    internal partial class SliderWrapper
    {
        public unsafe SliderWrapper(boost.SliderPointer* slider)
        {
            m_ppObj = slider;
        }

        //! Releases the slider and frees the pointer.
        private unsafe void ReleaseSlider()
        {
            if (m_ppObj != null)
            {
                Module1.boc(m_ppObj);
                Module1.delete(m_ppObj, 16ul);
                m_ppObj = null;
            }
            System.GC.KeepAlive(this);
        }
    }

    internal partial class LineWrapper
    {
        public unsafe LineWrapper(boost.LinePointer* line)
        {
            m_ppObj = line;
        }

        private unsafe void ReleaseLine()
        {
            if (m_ppObj != null)
            {
                Module1.bno(m_ppObj);
                Module1.delete(m_ppObj, 16ul);
                m_ppObj = null;
            }
            System.GC.KeepAlive(this);
        }
    }
}
