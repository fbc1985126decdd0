/*
 * Holds a value and runs a callback each time an assigned value satisfies a predicate.
 * `CounterTrigger` starts at 0 and fires when set to its target count.
 */
using System;
public class TriggerReference<T>
{
    protected Func<T,bool> compare_;
    protected T reference_;
    protected Action notify_;

    public TriggerReference()
    {}

    public virtual void setup(T value, Func<T,bool> cmp, Action notify)
    {
        // Assigning here does not run the predicate, so `setup` never fires the callback.
        reference_ = value;
        compare_ = cmp;
        notify_ = notify;
    }
    
    public T Reference
    {
        get
        {
            return reference_;
        }
        set
        {
            reference_ = value;
            // Checked on every assignment, even of an unchanged value, so the callback can fire
            // repeatedly.
            if( compare_ != null && compare_.Invoke(reference_) )
            {
                if( notify_ != null ){
                    notify_.Invoke();
                }
            }
        }
    }
}

public class CounterTrigger : TriggerReference<int>
{
    public CounterTrigger(int target, Action notify)
    {
        setup(0, i => i == target, notify );
    }
}
