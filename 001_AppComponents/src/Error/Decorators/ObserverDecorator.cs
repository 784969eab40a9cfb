using System;

namespace AppComponents.Error.Decorators
{
    internal class ObserverDecorator<TDecoratee, TDecorator> : IObserver<TDecoratee>
        where TDecoratee : class // TDecoratee is also used in an out variable of type TDecorator, so it cannot be plain inheritance in order to enforce normal variance.
        where TDecorator : class
    {
        private readonly IObserver<TDecoratee> _backend;
        private readonly DecoratorMapper _mapper;



        public ObserverDecorator(IObserver<TDecoratee> backend, DecoratorMapper mapper)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public void OnCompleted()
        {
            _backend.OnCompleted();
        }

        public void OnError(Exception error)
        {
            _backend.OnError(error);
        }

        public void OnNext(TDecoratee value)
        {
            _backend.OnNext(_mapper.GetDecorator<TDecoratee, TDecorator>(value));
        }
    }
}
