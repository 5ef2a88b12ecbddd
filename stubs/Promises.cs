// Replacement for the Promises library the scripts use: a promise settles once; Always runs its
// action then, or at once when already settled.
using System;
using System.Collections.Generic;

namespace Promises
{
    public class Promise
    {
        readonly List<Action> always = new List<Action>();

        public bool IsResolved { get; private set; }

        public Promise Always(Action action)
        {
            if (IsResolved) action();
            else always.Add(action);
            return this;
        }

        protected void Settle()
        {
            IsResolved = true;
            foreach (Action action in always) action();
            always.Clear();
        }
    }

    public class Promise<T> : Promise { }

    public class Deferred : Promise
    {
        public void Resolve() { Settle(); }
        public Promise Promise() { return this; }
    }

    public class Deferred<T> : Promise<T>
    {
        public void Resolve() { Settle(); }
        public void Resolve(T value) { Settle(); }
    }
}
