// Turns a handler's Subscribe into an IObservable<T>, so a wrapper property can hand it out.
namespace bridge
{
    internal class ObservablePropertyAdapter<T> : System.IObservable<T>
    {
        public delegate System.IDisposable SubscribeToObservable(System.IObserver<T> A_0);

        private readonly SubscribeToObservable subscribe_;

        public ObservablePropertyAdapter(SubscribeToObservable subscribe)
        {
            subscribe_ = subscribe;
        }

        public virtual System.IDisposable Subscribe(System.IObserver<T> obs)
        {
            return subscribe_(obs);
        }
    }
}
