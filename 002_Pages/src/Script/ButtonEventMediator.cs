using System;
using UnityEngine;

namespace Script
{
    /// <summary>
    /// Carries a button's argument to its handler: setup(handler, arg), then call (the button's onClick) passes arg.
    /// </summary>
    public class ButtonEventMediator : MonoBehaviour
    {
        Action<object> handler_;
        object arg_;

        public void setup( Action<object> handler, object arg )
        {
            handler_ = handler;
            arg_ = arg;
        }

        public void call()
        {
            if( null!=handler_ ){    handler_( arg_ ); }
        }
    }
}
