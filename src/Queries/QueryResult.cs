namespace Priberex.DddInfrastructure.Core.Queries;

/// <summary>
/// Items of a query plus the results of the aggregates it requested; both empty by default.
/// </summary>
public class QueryResult<T>
{
    public IEnumerable<T> Items { get; init; } = Enumerable.Empty<T>();
    public IEnumerable<QueryAggregateResult> AggregateResults { get; init; } = Enumerable.Empty<QueryAggregateResult>();

    /// <summary>
    /// Parameterless constructor for serializers.
    /// </summary>
    public QueryResult()
    {
    }

    public QueryResult(IEnumerable<T> items)
    {
        Items = items;
    }

    public QueryResult(IEnumerable<T> items, IEnumerable<QueryAggregateResult> aggregateResults)
    {
        Items = items;
        AggregateResults = aggregateResults;
    }
}
