/*
 * Holds one inspectable field: its type, read-only flag, metadata, validator, attribute list and
 * candidate list. It also holds a value that raises ValueChanged only when the value really
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nine.Application.Inspection
{
    /// <summary>
    /// Represent a display field.
    /// </summary>
    public class DisplayElement
    {
        private object underlyingValue;

        /// <summary>
        /// Gets or sets the type of the underlying property.
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// True if the underlying property canot be set.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets the metadata for this display field.
        /// </summary>
        public IDisplayMetadata Metadata { get; set; }

        /// <summary>
        /// Gets the validator for this display field.
        /// </summary>
        public object Validator { get; set; }

        /// <summary>
        /// Gets or sets the underlying value of this display field.
        /// </summary>
        public object Value
        {
            get { return underlyingValue; }
            set
            {
                // object.Equals compares boxed primitives and strings by value. Setting a boxed 5
                // over a boxed 5 raises nothing, while a change from null to a value does raise
                // the event.
                if (!object.Equals(underlyingValue, value))
                {
                    this.underlyingValue = value;
                    // Handlers receive the new value, which is already stored.
                    if (this.ValueChanged != null)
                        this.ValueChanged(underlyingValue);
                }
            }
        }

        /// <summary>
        /// Gets the custom attributes in this instance
        /// </summary>
		public List<object> CustomAttributes { get; private set; }

        /// <summary>
        /// Gets the candidates in this instance
        /// </summary>
        public List<object> Candidates { get; private set; }

        /// <summary>
        /// Happens when the value is changed.
        /// </summary>
        public event Action<object> ValueChanged;
            
        public DisplayElement()
		{
            // Both lists start empty and can only be set from inside the class, so callers add to
            // them instead of replacing them.
            this.CustomAttributes = new List<object>();
            this.Candidates = new List<object>();
		}

        public T GetCustomAttribute<T>()
        {
            // Returns the first attribute of type T in list order, or default(T) when none
            // matches; that is null for reference types.
            return this.CustomAttributes.OfType<T>().FirstOrDefault();
        }
    }
}
