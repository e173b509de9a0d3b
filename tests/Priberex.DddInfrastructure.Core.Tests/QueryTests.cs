/*
 * Tests cover paged query parameters and results, a JSON round trip of PagedQueryResult, and
 * ExpressionHelper building member-access lambdas from names and dotted paths. The Customer and
 * Address records give a two-level path to walk.
 */
using System.Text.Json;
using Priberex.DddInfrastructure.Core.Queries;

namespace Priberex.DddInfrastructure.Core.Tests;

public class QueryTests
{
    [Fact]
    public void A_paged_query_carries_its_window_and_aggregates_and_its_result_goes_through_json()
    {
        var query = new NumberPage { Skip = 2, Take = 3, Aggregates = [new QueryAggregate("total", "Value", QueryAggregateOperator.Sum)] };
        var numbers = Enumerable.Range(1, 10).ToList();
        var aggregate = Assert.Single(query.Aggregates);
        // Skip 2 with Take 3 over 1 to 10 keeps 3, 4 and 5, with a total count of 10. The test
        // computes the aggregate itself over all ten numbers, giving 55, not over the page.
        var result = new PagedQueryResult<int>(numbers.Skip(query.Skip).Take(query.Take), numbers.Count,
            [new QueryAggregateResult(aggregate.Member, numbers.Sum())]);

        var copy = JsonSerializer.Deserialize<PagedQueryResult<int>>(JsonSerializer.Serialize(result))!;

        Assert.Equal([3, 4, 5], copy.Items);
        Assert.Equal(10, copy.TotalItemsCount);
        var sum = Assert.Single(copy.AggregateResults);
        Assert.Equal("total", sum.Member);
        // After deserialization, the object-typed Value comes back as a JsonElement, so it is read
        // with GetInt32.
        Assert.Equal(55, ((JsonElement)sum.Value!).GetInt32());
    }

    [Fact]
    public void The_empty_result_has_no_items_and_a_zero_total()
    {
        Assert.Empty(PagedQueryResult<int>.Empty.Items);
        Assert.Equal(0, PagedQueryResult<int>.Empty.TotalItemsCount);
    }

    [Fact]
    public void A_member_access_lambda_is_built_from_a_name()
    {
        var lambda = ExpressionHelper.PropertyLambdaExpression(typeof(Customer), "Name");
        // The built lambda is untyped, so it is compiled and called through DynamicInvoke.
        Assert.Equal("ann", lambda.Compile().DynamicInvoke(new Customer("ann", new Address("Oslo"))));
    }

    [Fact]
    public void A_dotted_path_walks_nested_members_and_an_unknown_segment_throws()
    {
        var lambda = ExpressionHelper.PropertyLambdaExpression(typeof(Customer), "Address.City");
        Assert.Equal("Oslo", lambda.Compile().DynamicInvoke(new Customer("ann", new Address("Oslo"))));
        // Address has no Street member, so building the expression throws ArgumentException before
        // anything is compiled.
        Assert.Throws<ArgumentException>(() => ExpressionHelper.PropertyLambdaExpression(typeof(Customer), "Address.Street"));
    }
}

class NumberPage : PagedQueryParameters<int> { }

record Address(string City);

record Customer(string Name, Address Address);
