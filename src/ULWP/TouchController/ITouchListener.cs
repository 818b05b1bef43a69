using UnityEngine;

namespace PelsaLio.ULWP.TouchController
{
    /// <summary>
    /// Receives the touches that TouchDetector sends, by phase.
    /// </summary>
    public interface ITouchListener
    {
        void OnTouchStart(Touch touch);
        void OnTouchContinues(Touch touch);
        void OnTouchFinish(Touch touch);
    }
}
