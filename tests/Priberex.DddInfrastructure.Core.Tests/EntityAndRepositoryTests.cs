/*
 * Tests cover aggregate versioning, the soft-delete flag and audit data, entity equality by
 * identity, and repository decorators. A local Order exposes a SoftDelete that writes every audit
 * field in one step. RecordingRepository logs the name of each call it receives and, when Failure
 * is set, fails every call with that exception. PassThroughRepository overrides nothing, while
 * ReadOnlyRepository replaces SaveAsync alone. The decorator tests compare the recorded call list
 * to see which calls reached the wrapped repository and in what order.
 */
using NodaTime;

namespace Priberex.DddInfrastructure.Core.Tests;

public class EntityAndRepositoryTests
{
    [Fact]
    public void Aggregates_are_versioned_soft_deleted_and_audited()
    {
        // A new aggregate starts at version 0 and is not deleted.
        var order = new Order(Identity.NewIdentity(), "open");
        Assert.Equal(0ul, order.Version);
        Assert.False(order.Deleted);
        var ann = new UserInfo("1", "ann");
        var at = Instant.FromUnixTimeSeconds(1_000);
        // A single SoftDelete moves Version from 0 to 1. It stores the same user and instant as
        // both the last-modification and the deletion audit values.
        order.SoftDelete(ann, at);
        IAudited audited = order;
        Assert.Equal(1ul, order.Version);
        Assert.True(order.Deleted);
        Assert.Equal(ann, audited.LastModifiedBy);
        Assert.Equal(at, audited.LastModifiedDate);
        Assert.Equal(ann, audited.DeletedBy.ForceGetValue());
        Assert.Equal(at, audited.DeletedDate.ForceGetValue());
    }

    [Fact]
    public void Entities_with_the_same_id_are_equal_whatever_their_state()
    {
        var id = Identity.NewIdentity();
        // Equality depends on Id alone: "open" and "closed" with the same id are equal and share a
        // hash code, while the same state under different ids is unequal.
        Assert.True(new Order(id, "open").Equals((object)new Order(id, "closed")));
        Assert.Equal(new Order(id, "open").GetHashCode(), new Order(id, "closed").GetHashCode());
        Assert.False(new Order(id, "open").Equals(new Order(Identity.NewIdentity(), "open")));
    }

    [Fact]
    public void A_new_audited_aggregate_has_empty_users_and_no_deletion()
    {
        IAudited audited = new Order(Identity.NewIdentity(), "open");
        // Before any change, both user fields are UserInfo.Empty and both deletion fields are
        // Nothing.
        Assert.Equal(UserInfo.Empty, audited.CreatedBy);
        Assert.Equal(UserInfo.Empty, audited.LastModifiedBy);
        Assert.IsType<Nothing<Instant>>(audited.DeletedDate);
        Assert.IsType<Nothing<UserInfo>>(audited.DeletedBy);
    }

    [Fact]
    public async Task A_decorator_passes_each_call_to_the_wrapped_repository()
    {
        var inner = new RecordingRepository();
        IRepository<Order> repository = new PassThroughRepository(inner);
        var order = new Order(Identity.NewIdentity(), "open");
        // The recorder returns its own Stored order, not the one passed in. Assert.Same therefore
        // proves that the result came from the wrapped repository.
        Assert.Same(inner.Stored, (await repository.FindAsync(order.Id)).ForceGetValue());
        Assert.Same(inner.Stored, (await repository.FindIncludingSoftDeletedAsync(order.Id)).ForceGetValue());
        await repository.SaveAsync(order);
        await repository.SoftDeleteAsync(order);
        await repository.UnDeleteAsync(order);
        await repository.RemoveAsync(order);
        // The list shows that each of the six calls reached the wrapped repository exactly once,
        // in the order made.
        Assert.Equal(["Find", "FindIncludingSoftDeleted", "Save", "SoftDelete", "UnDelete", "Remove"], inner.Calls);
    }

    [Fact]
    public async Task An_override_replaces_only_its_own_call()
    {
        var inner = new RecordingRepository();
        var repository = new ReadOnlyRepository(inner);
        var order = new Order(Identity.NewIdentity(), "open");
        // The override throws without calling the wrapped repository, so "Save" is never recorded.
        // Remove still passes through, leaving exactly one entry.
        await Assert.ThrowsAsync<NotSupportedException>(() => repository.SaveAsync(order));
        await repository.RemoveAsync(order);
        Assert.Equal(["Remove"], inner.Calls);
    }

    [Fact]
    public async Task An_exception_from_the_wrapped_repository_surfaces_unchanged()
    {
        var conflict = new ConcurrencyException("version 3 was saved meanwhile");
        var repository = new PassThroughRepository(new RecordingRepository { Failure = conflict });
        var order = new Order(Identity.NewIdentity(), "open");
        // Assert.Same checks that the very instance thrown inside surfaces, not a wrapper around
        // it.
        Assert.Same(conflict, await Assert.ThrowsAsync<ConcurrencyException>(() => repository.SaveAsync(order)));
    }
}

class Order : AuditedAggregateRoot
{
    public string State { get; }

    public Order(Identity id, string state) : base(id)
    {
        State = state;
    }

    /// <summary>
    /// Each call increments Version by one and sets every audit field to the given user and
    /// instant.
    /// </summary>
    public void SoftDelete(UserInfo by, Instant at)
    {
        Deleted = true;
        Version++;
        LastModifiedBy = by;
        LastModifiedDate = at;
        DeletedBy = by.ToMaybe();
        DeletedDate = at.ToMaybe();
    }
}

class RecordingRepository : IRepository<Order>
{
    public List<string> Calls { get; } = new();
    /// <summary>
    /// One Stored order is created per recorder and returned by both find calls whatever id is
    /// asked for.
    /// </summary>
    public Order Stored { get; } = new(Identity.NewIdentity(), "stored");
    public Exception? Failure { get; init; }

    public Task<Maybe<Order>> FindAsync(Identity id) => Record("Find", Stored.ToMaybe());
    public Task<Maybe<Order>> FindIncludingSoftDeletedAsync(Identity id) => Record("FindIncludingSoftDeleted", Stored.ToMaybe());
    public Task SaveAsync(Order aggregate) => Record("Save", aggregate);
    public Task SoftDeleteAsync(Order aggregate) => Record("SoftDelete", aggregate);
    public Task UnDeleteAsync(Order aggregate) => Record("UnDelete", aggregate);
    public Task RemoveAsync(Order aggregate) => Record("Remove", aggregate);

    /// <summary>
    /// The call name is added before Failure is checked, so a failing call still shows up in Calls.
    /// A failure comes back as a faulted task rather than a thrown exception, so it surfaces when
    /// the task is awaited.
    /// </summary>
    Task<TResult> Record<TResult>(string call, TResult result)
    {
        Calls.Add(call);
        return Failure is null ? Task.FromResult(result) : Task.FromException<TResult>(Failure);
    }
}

class PassThroughRepository : RepositoryDecorator<Order>
{
    public PassThroughRepository(IRepository<Order> inner) : base(inner) { }
}

class ReadOnlyRepository : RepositoryDecorator<Order>
{
    public ReadOnlyRepository(IRepository<Order> inner) : base(inner) { }

    /// <summary>
    /// This throws NotSupportedException directly from the call and never touches the wrapped
    /// repository.
    /// </summary>
    public override Task SaveAsync(Order aggregate) => throw new NotSupportedException("read only");
}
