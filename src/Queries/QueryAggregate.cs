/*
 * Plain holder for one query aggregate: a member name, a source field and an operator, stored as
 * given without any checks.
 */
namespace Priberex.DddInfrastructure.Core.Queries;

public class QueryAggregate
{
    public string Member { get; set; }
    public string SourceField { get; set; }
    public QueryAggregateOperator AggregateOperator { get; set; }

    public QueryAggregate(string member, string sourceField, QueryAggregateOperator aggregateOperator)
    {
        Member = member;
        SourceField = sourceField;
        AggregateOperator = aggregateOperator;
    }
}
