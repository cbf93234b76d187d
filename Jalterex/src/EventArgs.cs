/*
 * Event data that carries one value of any type, fixed at construction and read-only.
 */
using System;

namespace Jalterex
{
    public class EventArgs<T> : EventArgs
    {
        private readonly T value;

        public EventArgs(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get { return value; }
        }
    }
}
