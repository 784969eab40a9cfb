/*
 * Immutable pair that tells a view whether the auto align switch may be changed and whether auto
 * align is on.
 */
namespace AppComponents.Models.Common
{
    public readonly struct AutoAlignSwitchState
    {
        public AutoAlignSwitchState(bool allowChange, bool isAutoAlign)
        {
            AllowChange = allowChange;
            IsAutoAlign = isAutoAlign;
        }

        public bool AllowChange { get; }

        public bool IsAutoAlign { get; }
    }
}
