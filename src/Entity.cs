/*
 * Base for entities whose equality and hash code depend only on Id, so two Entity objects with
 * equal ids are equal even when their other state differs.
 */
namespace Priberex.DddInfrastructure.Core;

public abstract class Entity : IEquatable<Entity>
{
    public Identity Id { get; protected set; }

    protected Entity(Identity id)
    {
        Id = id;
    }

    public bool Equals(Entity? other)
    {
        if (other == null)
        {
            return false;
        }

        return Id.Equals(other.Id);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not Entity item)
        {
            return false;
        }

        return Equals(item);
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
