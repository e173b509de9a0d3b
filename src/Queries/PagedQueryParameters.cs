/*
 * Query parameters adding a paging offset and page size, unchecked here.
 */
namespace Priberex.DddInfrastructure.Core.Queries;

public abstract class PagedQueryParameters<T> : QueryParameters<T>
{
    public int Skip { get; set; }
    public int Take { get; set; }
}
