

/*
 * Serves as a base decoder whose hooks do nothing until overridden: getGenerateFunction returns
 * null and remove is empty.
 */
using UnityEngine;

namespace WebApi.Decoder
{
    public class Base
    {
        protected delegate object GenerateFunction(object param);

        protected virtual GenerateFunction getGenerateFunction(string name)
        {
            return null;
        }

        public virtual void remove(string name)
        {
        }
    }
}
