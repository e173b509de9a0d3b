/*
 * Base for aggregate roots: an entity with a soft-deletion flag and a version that starts at zero.
 */
namespace Priberex.DddInfrastructure.Core;

public abstract class AggregateRoot : Entity
{
    public bool Deleted { get; protected set; }
    
    public ulong Version { get; protected set; }

    protected AggregateRoot(Identity id) : base(id)
    {
        Version = 0;
    }
}
