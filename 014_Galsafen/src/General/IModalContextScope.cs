/*
 * A disposable scope with no other members, so disposing it is its only operation.
 */
using System;

namespace Galsafen.General
{
    public interface IModalContextScope : IDisposable
    {
    }
}
