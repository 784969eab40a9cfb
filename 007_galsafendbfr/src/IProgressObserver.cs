/*
 * Callback contract that receives progress as current and total 64-bit counts.
 */
using System;
using System.ServiceModel;

namespace galsafen.db.fr
{
    public interface IProgressObserver
    {
        void OnProgressReported(
            Int64 current,
            Int64 total
            );
    };
}
