/*
 * Tests check property-based equality of value objects, ordering of comparable value objects, and
 * how Identity and Id are created, parsed, ordered and sent through JSON. Quantity wraps only a
 * decimal. Money adds a Currency on top of the same decimal. Tagged leaves Note out of comparison
 * by overriding the property filter.
 */
using System.Reflection;
using System.Text.Json;

namespace Priberex.DddInfrastructure.Core.Tests;

public class ValueObjectTests
{
    [Fact]
    public void Value_objects_are_equal_by_their_properties()
    {
        var ann = new UserInfo("1", "ann");
        Assert.True(ann == new UserInfo("1", "ann"));
        Assert.True(ann.Equals((object)new UserInfo("1", "ann")));
        Assert.Equal(ann.GetHashCode(), new UserInfo("1", "ann").GetHashCode());
        Assert.True(ann != new UserInfo("1", "bob"));
        // ToString joins the property values with a space: "1 ann".
        Assert.Equal("1 ann", ann.ToString());
        Assert.True(UserInfo.Empty == new UserInfo("", ""));
    }

    [Fact]
    public void A_filtered_out_property_does_not_affect_equality()
    {
        Assert.True(new Tagged("a", "first note") == new Tagged("a", "second note"));
        Assert.True(new Tagged("a", "note") != new Tagged("b", "note"));
    }

    [Fact]
    public void A_null_property_and_a_value_are_unequal_both_ways()
    {
        // A null property and a value are unequal in either order, while two nulls are equal.
        Assert.False(new UserInfo(null!, "ann") == new UserInfo("1", "ann"));
        Assert.False(new UserInfo("1", "ann") == new UserInfo(null!, "ann"));
        Assert.True(new UserInfo(null!, "ann") == new UserInfo(null!, "ann"));
    }

    [Fact]
    public void Comparable_value_objects_sharing_T_each_compare_by_their_own_properties()
    {
        Assert.True(new Quantity(5m) == new Quantity(5m));
        // Sharing the decimal type does not make values equal: Money also compares Currency, so 5
        // EUR and 5 USD differ.
        Assert.False(new Money(5m, "EUR") == new Money(5m, "USD"));
    }

    [Fact]
    public void Comparable_value_objects_are_ordered_by_value_and_go_through_json()
    {
        Quantity one = new(1m), two = new(2m);
        Assert.True(one.CompareTo(two) < 0);
        Assert.True(one < two && two > one && one <= new Quantity(1m) && two >= one);
        Assert.False(two < one || one > two || two <= one || one >= two);
        var money = new Money(5m, "EUR");
        // The round trip relies on the parameterless constructor and the init setter of Currency,
        // and the copy must equal the original.
        Assert.True(money == JsonSerializer.Deserialize<Money>(JsonSerializer.Serialize(money)));
    }

    [Fact]
    public void A_null_other_sorts_first()
    {
        // A positive result means a null other sorts before any value.
        Assert.True(new Quantity(1m).CompareTo(null!) > 0);
    }

    [Fact]
    public void Identity_is_created_parsed_ordered_and_goes_through_json()
    {
        var guid = Guid.NewGuid();
        var id = Identity.From(guid);
        Assert.Equal(id, Identity.Parse(guid.ToString()));
        Assert.NotEqual(Identity.NewIdentity(), Identity.NewIdentity());
        Assert.Equal(Guid.Empty, Identity.Empty.Value);
        Assert.True(Identity.Empty.CompareTo(id) < 0 && id.CompareTo(Identity.Empty) > 0);
        Assert.True(id == JsonSerializer.Deserialize<Identity>(JsonSerializer.Serialize(id)));
    }

    [Fact]
    public void Text_that_is_no_guid_parses_to_empty_identities()
    {
        // Unparsable text gives the empty value instead of throwing, for both Identity and Id.
        Assert.True(Identity.Empty == Identity.Parse("not-a-guid"));
        Assert.Equal(Guid.Empty, Id.Parse("not-a-guid").Value);
    }

    [Fact]
    public void Id_record_is_created_parsed_and_ordered()
    {
        var guid = Guid.NewGuid();
        Assert.Equal(Id.From(guid), Id.Parse(guid.ToString()));
        Assert.NotEqual(Id.NewId(), Id.NewId());
        Assert.True(Id.From(Guid.Empty).CompareTo(Id.From(guid)) < 0);
    }
}

class Quantity : ComparableValueObject<decimal>
{
    public Quantity(decimal value) : base(value) { }
}

class Money : ComparableValueObject<decimal>
{
    public string Currency { get; init; } = "";

    /// <summary>
    /// Marked obsolete so that only serializers, such as JsonSerializer in the round-trip test, use
    /// this constructor.
    /// </summary>
    [Obsolete("For serializers")]
    public Money() { }

    public Money(decimal value, string currency) : base(value)
    {
        Currency = currency;
    }
}

class Tagged : ValueObject<Tagged>
{
    public string Name { get; }
    public string Note { get; }

    public Tagged(string name, string note)
    {
        Name = name;
        Note = note;
    }

    /// <summary>
    /// The filter returns true for properties that take part in comparison. Excluding Note makes
    /// two Tagged with the same Name equal whatever their notes.
    /// </summary>
    protected override Func<PropertyInfo, bool> FilterComparisonProperties() => p => p.Name != nameof(Note);
}
