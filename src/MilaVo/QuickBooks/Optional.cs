/*
 * Wraps a reference that may be absent. HasValue is fixed at construction by whether the value was
 * null, and Value throws instead of returning null. Map applies the function only when a value
 * exists and turns a null result into an empty Optional. JSON goes through OptionalJsonConverter.
 */
using Newtonsoft.Json;
using System;

namespace MilaVo.QuickBooks
{
    [JsonConverter(typeof(OptionalJsonConverter))]
    public class Optional<T> where T : class
    {
        private T _value;

        public bool HasValue { get; private set; }
        
        public T Value
        {
            get
            {
                var ret = this._value;

                if (ret == null)
                {
                    throw new InvalidOperationException("Optional.Value is null! Please check HasValue before accessing.");
                }
                else
                {
                    return ret;
                }
            }
        }

        [JsonConstructor]
        public Optional(T value = null)
        {
            this.HasValue = value != null;
            this._value = value;
        }

        public Optional<V> Map<V>(Func<T, V> map) where V: class
        {
            if (!HasValue)
            {
                return new Optional<V>();
            }

            return new Optional<V>(map(this.Value));
        }
    }
}
