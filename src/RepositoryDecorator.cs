/*
 * Base for repository decorators: each operation forwards to the wrapped repository and awaits it,
 * so a subclass overrides only the calls it wants to change and can call the base method to keep
 * forwarding.
 */
namespace Priberex.DddInfrastructure.Core;

public abstract class RepositoryDecorator<T> : IRepository<T>
    where T : AggregateRoot
{
    /// <summary>
    /// Inner repository that receives every call; it is set once and not checked for null.
    /// </summary>
    private readonly IRepository<T> decoratedRepository;
    
    public RepositoryDecorator(IRepository<T> decoratedRepository)
    {
        this.decoratedRepository = decoratedRepository;
    }
    
    public virtual async Task<Maybe<T>> FindAsync(Identity id)
    {
        return await this.decoratedRepository.FindAsync(id);
    }
    
    public virtual async Task<Maybe<T>> FindIncludingSoftDeletedAsync(Identity id)
    {
        return await this.decoratedRepository.FindIncludingSoftDeletedAsync(id);
    }
    
    public virtual async Task SaveAsync(T aggregate)
    {
        await this.decoratedRepository.SaveAsync(aggregate);
    }
    
    public virtual async Task SoftDeleteAsync(T aggregate)
    {
        await this.decoratedRepository.SoftDeleteAsync(aggregate);
    }
    
    public virtual async Task UnDeleteAsync(T aggregate)
    {
        await this.decoratedRepository.UnDeleteAsync(aggregate);
    }
    
    public virtual async Task RemoveAsync(T aggregate)
    {
        await this.decoratedRepository.RemoveAsync(aggregate);
    }
}
