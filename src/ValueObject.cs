/*
 * Base for value objects whose equality, hash code and text come from reflecting over every
 * instance property, public or not, that FilterComparisonProperties lets through. Equals, the ==
 * operator and GetHashCode all route to the private helpers, which read each property through its
 * getter.
 */
using System.Reflection;

namespace Priberex.DddInfrastructure.Core;

public abstract class ValueObject<T> : IEquatable<ValueObject<T>> where T : class
{
    public bool Equals(ValueObject<T>? other)
    {
        if (other == null)
        {
            return false;
        }

        return EqualsInternal(other);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not ValueObject<T> other)
        {
            return false;
        }

        return EqualsInternal(other);
    }

    public override int GetHashCode()
    {
        return GetHashCodeInternal();
    }
	
    public override string ToString()
    {
        return ToStringInternal();
    }

    /// <summary>
    /// ReferenceEquals makes two nulls equal before the null check, so a null against a value is
    /// unequal.
    /// </summary>
    public static bool operator ==(ValueObject<T>? a, ValueObject<T>? b)
    {
        if (ReferenceEquals(a, b))
            return true;

        if (a is null || b is null)
            return false;

        return a.Equals(b);
    }

    public static bool operator !=(ValueObject<T>? a, ValueObject<T>? b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Predicate run on each property; override it to leave properties out of equality, hashing and
    /// ToString.
    /// </summary>
    protected virtual Func<PropertyInfo, bool> FilterComparisonProperties() => _ => true;

    bool EqualsInternal(ValueObject<T> other)
    {
        IEnumerable<PropertyInfo> properties = FindInstanceProperties();

        foreach (PropertyInfo property in properties)
        {
            object? left = property.GetMethod?.Invoke(this, null);
            object? right = property.GetMethod?.Invoke(other, null);

            // Symmetric: a null and a value are unequal, two nulls are equal.
            if (!Equals(left, right))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// XORs the hashes of non-null property values, so nulls add nothing, in line with Equals
    /// treating two nulls as equal.
    /// </summary>
    int GetHashCodeInternal()
    {
        IEnumerable<PropertyInfo> properties = FindInstanceProperties();
        int hash = 0;

        foreach (PropertyInfo property in properties)
        {
            object? value = property.GetMethod?.Invoke(this, null);

            if (value is null)
            {
                continue;
            }

            hash ^= value.GetHashCode();
        }

        return hash;
    }

    string ToStringInternal() => String.Join(" ", FindInstanceProperties().Select(p => p.GetMethod?.Invoke(this, null)));

    /// <summary>
    /// Static members such as Identity.Empty are left out by the Instance flag.
    /// </summary>
    IEnumerable<PropertyInfo> FindInstanceProperties()
    {
        // Taken from this instance's own type on each call, so subclasses sharing T do not share
        // one list.
        return GetType()
            .GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(FilterComparisonProperties());
    }
}
