namespace Priberex.DddInfrastructure.Core.Queries;

/// <summary>
/// Base of query parameters; Aggregates lists the aggregates requested, empty by default.
/// </summary>
public abstract class QueryParameters<T>
{
    public IEnumerable<QueryAggregate> Aggregates { get; set; } = Enumerable.Empty<QueryAggregate>();
}
