/*
 * Adds audit data to an aggregate root: who created and last changed it and when, plus the
 * deletion time and author, which stay Nothing until a subclass sets them.
 */
using NodaTime;

namespace Priberex.DddInfrastructure.Core;

public abstract class AuditedAggregateRoot : AggregateRoot, IAudited
{
    public Instant CreationDate { get; protected set; }
    public UserInfo CreatedBy { get; protected set; } = UserInfo.Empty;
    public Instant LastModifiedDate { get; protected set; }
    public UserInfo LastModifiedBy { get; protected set; } = UserInfo.Empty;
    public Maybe<Instant> DeletedDate { get; protected set; } = new Nothing<Instant>();
    public Maybe<UserInfo> DeletedBy { get; protected set; } = new Nothing<UserInfo>();

    protected AuditedAggregateRoot(Identity id) : base(id)
    {
    }
}
