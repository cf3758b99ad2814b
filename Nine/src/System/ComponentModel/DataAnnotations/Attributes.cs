/*
 * Declares the data annotation attributes that the contracts are marked with. ValidationAttribute
 * provides an overridable IsValid that accepts any value by default.
 * RegularExpressionArrayAttribute applies a single-value check to every element of a collection.
 */
#pragma warning disable 1591

namespace System.ComponentModel.DataAnnotations
{
    using System.Collections;

    public class UrlAttribute : Attribute
    {
    }

    public class ValidationAttribute : Attribute
    {
        public virtual bool IsValid(object value)
        {
            return true;
        }
    }

    public class EmailAddressAttribute : Attribute
    {
    }

    public class StringLengthAttribute : Attribute
    {
        public StringLengthAttribute(int maxLength)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(int min, int max)
        {
        }
    }

    public class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int length)
        {
        }
    }

    public class RegularExpressionAttribute : ValidationAttribute
    {
        public RegularExpressionAttribute(string pattern)
        {
        }
    }

    public class RegularExpressionArrayAttribute : ValidationAttribute
    {
        private RegularExpressionAttribute inner;

        public RegularExpressionArrayAttribute(string pattern)
        {
            inner = new RegularExpressionAttribute(pattern);
        }

        /// <summary>
        /// Null passes, so optional collections are allowed. A non-null value that is not
        /// IEnumerable fails, and otherwise the first element the inner check rejects fails the
        /// whole value, while an empty collection passes. A string is IEnumerable, so each of its
        /// characters is checked separately.
        /// </summary>
        public override bool IsValid(object value)
        {
            if (value == null)
                return true;

            var items = value as IEnumerable;
            if (items == null)
                return false;

            foreach (var item in items)
            {
                if (!inner.IsValid(item))
                    return false;
            }
            return true;
        }
    }
}
