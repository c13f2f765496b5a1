// Stand-in for UniRx's ReactiveProperty, handed on to the NuGet package ReactiveProperty: Subscribe
// calls back with the current value at once, then on each change.
using System;

namespace UniRx
{
    public class ReactiveProperty<T> : Reactive.Bindings.ReactiveProperty<T>
    {
        public IDisposable Subscribe(Action<T> onNext) => ObservableExtensions.Subscribe(this, onNext);
    }
}
