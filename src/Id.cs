/*
 * GUID-backed identifier record; record equality compares Value, and CompareTo orders by the GUID
 * with null sorting first.
 */
namespace Priberex.DddInfrastructure.Core;

public record Id : IComparable<Id>
{
    protected Id(Guid value)
    {
        Value = value;
    }
	
    public Guid Value { get; init; }

    public static Id NewId()
    {
        return new Id(Guid.NewGuid());
    }

    public static Id Parse(string value)
    {
        // A string that doesn't parse leaves guid at Guid.Empty, which is then wrapped.
        Guid.TryParse(value, out var guid);
		
        return new Id(guid);
    }
        
    public static Id From(Guid value)
    {
        return new Id(value);
    }
    
    public int CompareTo(Id? other)
    {
        if ((object)other == null)
        {
            return 1;
        }

        return Value.CompareTo(other.Value);
    }
}
