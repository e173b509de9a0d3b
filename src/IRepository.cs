namespace Priberex.DddInfrastructure.Core;

/// <summary>
/// Persistence of aggregates by Identity; the caller supplies the implementation.
/// </summary>
public interface IRepository<T> where T : AggregateRoot
{
    Task<Maybe<T>> FindAsync(Identity id);
    Task<Maybe<T>> FindIncludingSoftDeletedAsync(Identity id);
    Task SaveAsync(T aggregate);
    Task SoftDeleteAsync(T aggregate);
    Task UnDeleteAsync(T aggregate);
    Task RemoveAsync(T aggregate);
}
