namespace Priberex.DddInfrastructure.Core.Queries;

/// <summary>
/// One computed aggregate, reported under the Member that its QueryAggregate named.
/// </summary>
public class QueryAggregateResult
{
    public string Member { get; set; }
    public object? Value { get; set; }

    public QueryAggregateResult(string member, object? value)
    {
        Member = member;
        Value = value;
    }
}
