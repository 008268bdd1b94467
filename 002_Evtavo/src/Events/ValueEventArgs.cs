/*
 * Event data wrapping one value of any type, fixed at construction.
 */
namespace Evtavo.Events
{
    public sealed class ValueEventArgs<T> : EventArgs
    {
        public T Value { get; }

        public ValueEventArgs(T value)
        {
            Value = value;
        }
    }
}
