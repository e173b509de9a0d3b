/*
 * Value object wrapping one comparable value, with ordering handed to that value's own CompareTo
 * and exposed through the four relational operators. Equality and hashing come from the
 * ValueObject base, which compares Value by reflection.
 */
using System.Text.Json.Serialization;

namespace Priberex.DddInfrastructure.Core;

public abstract class ComparableValueObject<T> :
    ValueObject<ComparableValueObject<T>>,
    IComparable<ComparableValueObject<T>> where T : IComparable<T>
{
    [JsonInclude] public T Value { get; init; }

    [Obsolete]
    public ComparableValueObject()
    {
        Value = default!;
    }

    protected ComparableValueObject(T value)
    {
        Value = value;
    }
    
    /// <summary>
    /// A null argument returns 1, so every instance sorts after null; otherwise the wrapped values
    /// decide, e.g. wrapping 3 against 5 gives a negative result, so the &lt; operator returns
    /// true.
    /// </summary>
    public int CompareTo(ComparableValueObject<T> other)
    {
        if ((object)other == null)
        {
            return 1;
        }

        return Value.CompareTo(other.Value);
    }
    
    public static bool operator <(ComparableValueObject<T> left, ComparableValueObject<T> right)
    {
        return left.CompareTo(right) < 0;
    }
    
    public static bool operator >(ComparableValueObject<T> left, ComparableValueObject<T> right)
    {
        return left.CompareTo(right) > 0;
    }
    
    public static bool operator <=(ComparableValueObject<T> left, ComparableValueObject<T> right)
    {
        return left.CompareTo(right) <= 0;
    }
    
    public static bool operator >=(ComparableValueObject<T> left, ComparableValueObject<T> right)
    {
        return left.CompareTo(right) >= 0;
    }
}
