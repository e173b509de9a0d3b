namespace Priberex.DddInfrastructure.Core.Queries;

/// <summary>
/// Operator that a QueryAggregate applies to its SourceField.
/// </summary>
public enum QueryAggregateOperator
{
    Count,
    Sum,
    Average,
    Min,
    Max
}
