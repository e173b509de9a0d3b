// A caller of the library: its own aggregate, value object, in-memory repository and decorator.
using Priberex.DddInfrastructure.Core;
using Priberex.DddInfrastructure.Core.Queries;

// LoggingRepository wraps the dictionary store and overrides only SaveAsync, so each save prints a
// line before it reaches the dictionary. The other calls are not overridden here.
var repository = new LoggingRepository(new InMemoryRepository());
var first = new Order(Identity.NewIdentity(), "A-1", new Money(120m), new UserInfo("u1", "ann"));
var second = new Order(Identity.NewIdentity(), "A-2", new Money(45.5m), new UserInfo("u2", "bob"));
await repository.SaveAsync(first);
await repository.SaveAsync(second);

// The tests show that text which is no GUID parses to Identity.Empty instead of throwing. No order
// was saved under that identity, so the second pass of this loop prints "no such order".
foreach (var id in new[] { first.Id, Identity.Parse("not-a-guid") })
{
    Maybe<Order> found = await repository.FindAsync(id);
    // Select turns a found order into text. Else supplies the fallback when FindAsync gave
    // Nothing, which happens for an unknown id and also for a soft-deleted order.
    Console.WriteLine("Found: " + found.Select(o => $"{o.Number} totalling {o.Total}").Else("no such order"));
}

// Money is a ComparableValueObject over decimal, so < compares the wrapped amounts: 45.5 < 120
// prints True.
Console.WriteLine($"{second.Number} costs less than {first.Number}: {second.Total < first.Total}");
IAudited audited = first;
Console.WriteLine($"{first.Number} was created by {audited.CreatedBy.Username}");

// The dotted path builds a lambda equivalent to o => o.Total.Value. The cast to Func<Order,
// decimal> only succeeds if that member is a decimal. It is compiled once and then used as the
// OrderBy key.
var byTotal = (Func<Order, decimal>)ExpressionHelper.PropertyLambdaExpression(typeof(Order), "Total.Value").Compile();
var page = new OrderPage { Skip = 0, Take = 1 };
Order[] all = [first, second];
// Ordering by total gives A-2 (45.5) then A-1 (120), and Skip 0 / Take 1 keeps A-2. The count
// passed is all.Length rather than the page size, so the line reads "A-2 of 2 orders".
var result = new PagedQueryResult<Order>(all.OrderBy(byTotal).Skip(page.Skip).Take(page.Take).ToList(), all.Length);
Console.WriteLine($"Cheapest first, page of {page.Take}: {string.Join(", ", result.Items.Select(o => o.Number))} of {result.TotalItemsCount} orders");

class Money : ComparableValueObject<decimal>
{
    public Money(decimal value) : base(value) { }
}

class Order : AuditedAggregateRoot
{
    public string Number { get; }
    public Money Total { get; }

    public Order(Identity id, string number, Money total, UserInfo createdBy) : base(id)
    {
        Number = number;
        Total = total;
        CreatedBy = createdBy;
    }

    public void MarkDeleted(bool deleted) => Deleted = deleted;
}

class OrderPage : PagedQueryParameters<Order> { }

class InMemoryRepository : IRepository<Order>
{
    /// <summary>
    /// Orders are keyed by Identity, so saving a second order with the same Id replaces the first.
    /// </summary>
    readonly Dictionary<Identity, Order> orders = new();

    /// <summary>
    /// GetValueOrDefault yields null for an unknown id, and ToMaybe turns that null into Nothing.
    /// Where then drops orders whose Deleted flag is set. The ! only silences the nullable warning.
    /// </summary>
    public Task<Maybe<Order>> FindAsync(Identity id) =>
        Task.FromResult(orders.GetValueOrDefault(id)!.ToMaybe().Where(o => !o.Deleted));

    /// <summary>
    /// This is the same lookup without the Deleted filter, so soft-deleted orders are still
    /// returned.
    /// </summary>
    public Task<Maybe<Order>> FindIncludingSoftDeletedAsync(Identity id) =>
        Task.FromResult(orders.GetValueOrDefault(id)!.ToMaybe());

    public Task SaveAsync(Order aggregate) { orders[aggregate.Id] = aggregate; return Task.CompletedTask; }

    /// <summary>
    /// A soft delete only flips the flag and leaves the entry in the dictionary; only RemoveAsync
    /// drops it.
    /// </summary>
    public Task SoftDeleteAsync(Order aggregate) { aggregate.MarkDeleted(true); return Task.CompletedTask; }

    public Task UnDeleteAsync(Order aggregate) { aggregate.MarkDeleted(false); return Task.CompletedTask; }

    public Task RemoveAsync(Order aggregate) { orders.Remove(aggregate.Id); return Task.CompletedTask; }
}

class LoggingRepository : RepositoryDecorator<Order>
{
    public LoggingRepository(IRepository<Order> inner) : base(inner) { }

    public override Task SaveAsync(Order aggregate)
    {
        Console.WriteLine($"Saving order {aggregate.Number}");
        // The line is printed before delegating, so it appears even if the wrapped save then
        // fails.
        return base.SaveAsync(aggregate);
    }
}
