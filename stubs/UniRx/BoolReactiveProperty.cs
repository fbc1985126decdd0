// Stand-in for UniRx's UniRx.BoolReactiveProperty: ReactiveProperty<bool> as a named (serializable) type.
namespace UniRx
{
    [System.Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }
}
