using NodaTime;

namespace Priberex.DddInfrastructure.Core;

/// <summary>
/// Read side of the creation, modification and deletion audit data.
/// </summary>
public interface IAudited
{
    Instant CreationDate { get; }
    UserInfo CreatedBy { get; }
    Instant LastModifiedDate { get; }
    UserInfo LastModifiedBy { get; }
    Maybe<Instant> DeletedDate { get; }
    Maybe<UserInfo> DeletedBy { get; }
}
