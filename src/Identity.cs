/*
 * GUID identifier built as a value object, so equality and hashing come from reflecting over
 * Value; the factories wrap a random, parsed or given GUID, and CompareTo orders by the GUID with
 * null first.
 */
using System.Text.Json.Serialization;

namespace Priberex.DddInfrastructure.Core;

public class Identity : ValueObject<Identity>, IComparable<Identity>
{
    [JsonInclude]
    public Guid Value { get; init; }

    /// <summary>
    /// A new instance on each access, equal by value to every other empty identity.
    /// </summary>
    public static Identity Empty
    {
        get { return new Identity(Guid.Empty); }
    }

    protected Identity(Guid value)
    {
        Value = value;
    }

    [Obsolete]
    public Identity()
    {
    }

    public static Identity NewIdentity()
    {
        return new Identity(Guid.NewGuid());
    }

    public static Identity Parse(string value)
    {
        Guid.TryParse(value, out Guid guid);
		
        return new Identity(guid);
    }
        
    public static Identity From(Guid value)
    {
        return new Identity(value);
    }
    
    public int CompareTo(Identity? other)
    {
        if ((object)other == null)
        {
            return 1;
        }

        return Value.CompareTo(other.Value);
    }
}
