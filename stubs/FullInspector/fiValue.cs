// Stand-in for FullInspector.fiValue<T> (Full Inspector): a serializable holder of one value the
// inspector edits (here the host sets it), read through its Value field.
using System;

namespace FullInspector
{
    [Serializable]
    public class fiValue<T>
    {
        public T Value;
    }
}
