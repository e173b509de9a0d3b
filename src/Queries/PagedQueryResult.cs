/*
 * Query result that also carries a total item count, kept apart from the items passed in so it can
 * differ from their number; Empty builds a fresh result with no items and a total of zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace Priberex.DddInfrastructure.Core.Queries;

public class PagedQueryResult<T> : QueryResult<T>
{
    public static PagedQueryResult<T> Empty => new PagedQueryResult<T>(Enumerable.Empty<T>(), 0);

    public long TotalItemsCount { get; init; }

    public PagedQueryResult()
    {
    }

    public PagedQueryResult(IEnumerable<T> items, long totalItemsCount) : base(items)
    {
        TotalItemsCount = totalItemsCount;
    }

    public PagedQueryResult(IEnumerable<T> items, long totalItemsCount, IEnumerable<QueryAggregateResult> aggregateResults) : base(items, aggregateResults)
    {
        TotalItemsCount = totalItemsCount;
    }
}
